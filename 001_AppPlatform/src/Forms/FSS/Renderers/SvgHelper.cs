/*
 * Renders SVG graphics from embedded resources into platform images, caching both the parsed
 * graphics and the finished bitmaps. Render builds a text key from image, size, padding, tint,
 * aspect and scale mode; OnBitmapChanged returns the stored bitmap for that key or runs the render
 * once and stores it. Rendering loads the SVG through PreloadSVGImage, optionally tints it, scales
 * padding by ScreenScale, then GetNativeImage draws a fitted copy onto a canvas made by the
 * subclass and converts it. Subclasses supply the canvas, the conversion and the screen scale.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NGraphics.Custom;
using NGraphics.Custom.Interfaces;
using NGraphics.Custom.Models.Operations;
using NGraphics.Custom.Models.Transforms;
using NGraphics.Custom.Parsers;
using Xamarin.Forms;
using XLabs.Ioc;
using Size = Xamarin.Forms.Size;
using Point = NGraphics.Custom.Models.Point;
using Path = NGraphics.Custom.Models.Elements.Path;

namespace App.Platform.Forms.FSS.Renderers
{
	public abstract class SvgHelper : ISvgImageProvider {

		/// <summary>
		/// Keyed by the string from ComputeImageDescription and the scale mode, so each distinct
		/// size, aspect, padding, tint and scale mode gets its own entry; entries are never removed.
		/// </summary>
		protected Dictionary<string, object> bitmapCache = new Dictionary<string, object>();
		protected Dictionary<string, Graphic> svgCache = new Dictionary<string, Graphic>();

		public Graphic LoadSvgFromResource(string image) {
			// PreloadSVGImage throws when neither assembly holds the resource, so reaching the
			// indexer below means the entry exists.
			PreloadSVGImage(image);
			return svgCache[image];
		}

		public object Render(string image, Xamarin.Forms.Aspect aspect, ScaleMode scaleMode, Size requestedSize, Thickness padding, Xamarin.Forms.Color? tintColor) {
			// The scale mode is added to the key, so two calls that differ only in it get their own
			// bitmaps.
			string imageDescription = ComputeImageDescription(image, aspect, requestedSize, padding, tintColor) + " + " + scaleMode;
			return OnBitmapChanged(imageDescription, () => {
				PreloadSVGImage(image);
				Graphic svg = null;
				if (!svgCache.TryGetValue(image, out svg)) {
					return null;
				}
				if (tintColor != null) {
					svg = (Graphic)svg.Tint(new NGraphics.Custom.Models.Color(tintColor.Value.R, tintColor.Value.G, tintColor.Value.B, tintColor.Value.A));
				}
				// Padding is converted to the canvas scale, e.g. a left padding of 2 at
				// ScreenScale 3 becomes 6; the cache key was built from the unscaled padding.
				padding = new Thickness(padding.Left * ScreenScale, padding.Top * ScreenScale, padding.Right * ScreenScale, padding.Bottom * ScreenScale);
				return GetNativeImage(imageDescription, svg, requestedSize, padding, aspect, scaleMode, ScreenScale);
			});
		}

		public string ComputeImageDescription(string image, Xamarin.Forms.Aspect aspect, Size size, Thickness padding, Xamarin.Forms.Color? tintColor) {
			// The key holds the size as given, so the same image at 100x50 and at 100x51 is
			// rendered and cached separately.
			return string.Format(
				"{0}: {1}x{2} + ({3}, {4}, {5}, {6}) + ({7}) + {8}", 
				image, size.Width, size.Height, padding.Left, padding.Top, padding.Right, padding.Bottom, 
				tintColor != null ? tintColor.Value.ToString() : "No Tint", aspect);
		}

		protected void PreloadSVGImage(string path) {
			if (svgCache.ContainsKey(path)) {
				return;
			}
			// Searches the app assembly first, then the base assembly, and stops at the first one
			// holding a manifest resource named by path; the stream is disposed after parsing.
			var assemblies = new [] { Resolver.Resolve<AppDomain>().AppAssembly, Resolver.Resolve<AppDomain>().BaseAssembly };
			foreach(var assembly in assemblies) {
				using (var stream = assembly.GetManifestResourceStream(path)) {
					if (stream != null) {
						svgCache[path] = LoadSVGFromStream(stream);
						return;
					}
				}
			}
			throw new Exception(string.Format("Error retrieving {0} file – make sure Build Action is Embedded Resource", path));
		}

		protected object OnBitmapChanged(string imageDescription, Func<object> renderAction) {
			object bitmap = null;
			if (bitmapCache.TryGetValue(imageDescription, out bitmap)) {
				return bitmap;
			}
			bitmap = renderAction();
			bitmapCache[imageDescription] = bitmap;
			return bitmap;
		}

		protected object GetNativeImage(string description, Graphic svg, Size size, Thickness padding, Xamarin.Forms.Aspect aspect, ScaleMode scaleMode, double scale) {
			var canvas = CreateImageCanvas(size, scale);
			// The adjustment writes into the graphic's paths and operations, so it receives a
			// Clone of the cached svg rather than the cached object.
			WithSVGAdjustedToCanvas((Graphic)svg.Clone(), canvas, padding, aspect, scaleMode, (adjustedSvg) => {
				DrawSvgOntoCanvas(canvas, adjustedSvg);
			});
			return ConvertCanvasToNativeImage(canvas);
		}

		protected abstract object ConvertCanvasToNativeImage(IImageCanvas canvas);
		protected abstract IImageCanvas CreateImageCanvas(Size size, double scale);
		protected abstract float ScreenScale { get; }

		protected Size GetSizeFromGraphics(Graphic graphics) {
			return new Size(graphics.Size.Width, graphics.Size.Height);
		}

		protected void DrawSvgOntoCanvas(IImageCanvas canvas, Graphic graphics) {
			graphics.Draw(canvas);
		}

		protected void WithSVGAdjustedToCanvas(Graphic svg, IImageCanvas canvas, Thickness padding, Xamarin.Forms.Aspect aspect, ScaleMode scaleMode, Action<Graphic> callback) {
			// An SVG with no width or height falls back to its ViewBox dimensions before they are
			// used as divisors below.
			if (Math.Abs(svg.Size.Width) < 0.0001) {
				svg.Size.Width = svg.ViewBox.Width;
			}
			if (Math.Abs(svg.Size.Height) < 0.0001) {
				svg.Size.Height = svg.ViewBox.Height;
			}
			// Scale factors map the SVG onto the canvas area inside the padding, e.g. a 100x50
			// canvas, no padding and a 20x20 SVG give scaleX 5 and scaleY 2.5; AspectFill takes 5
			// for both, AspectFit 2.5, and any other aspect keeps them unequal and stretches.
			var scaleX = (canvas.Size.Width - padding.HorizontalThickness) / svg.Size.Width;
			var scaleY = (canvas.Size.Height - padding.VerticalThickness) / svg.Size.Height;

			if (aspect == Xamarin.Forms.Aspect.AspectFill) {
				scaleX = Math.Max(scaleX, scaleY);
				scaleY = scaleX;
			}

			if (aspect == Xamarin.Forms.Aspect.AspectFit) {
				scaleX = Math.Min(scaleX, scaleY);
				scaleY = scaleX;
			}
			// Leftover space after scaling, halved in the transform to centre the image: with
			// AspectFit above, deltaX is 100 - 20 * 2.5 = 50, giving a 25 offset, and deltaY is 0.
			var deltaX = canvas.Size.Width - padding.HorizontalThickness - svg.Size.Width * scaleX;
			var deltaY = canvas.Size.Height - padding.VerticalThickness - svg.Size.Height * scaleY;

			var paths = svg.Children.Where((child) => child is Path).Cast<Path>().ToList();

			var arcOperations = paths.SelectMany((path) => path.Operations.Where((op) => op is ArcTo)).Cast<ArcTo>().ToList();
			var curveOperations = paths.SelectMany((path) => path.Operations.Where((op) => op is CurveTo)).Cast<CurveTo>().ToList();
			var lineOperations = paths.SelectMany((path) => path.Operations.Where((op) => op is LineTo)).Cast<LineTo>().ToList();
			var moveOperations = paths.SelectMany((path) => path.Operations.Where((op) => op is MoveTo)).Cast<MoveTo>().ToList();

			var scaleTransform = Transform.Translate(padding.Left, padding.Top) * Transform.Translate(deltaX * 0.5, deltaY * 0.5) * Transform.Scale(scaleX, scaleY);
			var scaleTransformInverted = scaleTransform.GetInverse();

			Func<Point, Point> transformPoint = null;
			if (scaleMode == ScaleMode.AspectFit) {
				transformPoint = (p) => scaleTransform.TransformPoint(p);
			}
			if (scaleMode == ScaleMode.NinePatch) {
				// Nine-patch leaves points in the left and top halves in place and moves those in
				// the right and bottom halves by the canvas size minus the SVG size, so corners
				// keep their size and the middle stretches; e.g. an SVG 20 wide on a 100-wide
				// canvas moves x 15 to 95 and leaves x 5.
				transformPoint = (p) => {
					if (p.X >= 0.5 * svg.Size.Width) {
						p.X = canvas.Size.Width + p.X - svg.Size.Width;
					}
					if (p.Y >= 0.5 * svg.Size.Height) {
						p.Y = canvas.Size.Height + p.Y - svg.Size.Height;
					}
					return p;
				};
			}

			foreach (var path in paths) {
				path.Transform = scaleTransformInverted;
			}

			foreach (var arc in arcOperations) {
				arc.Point = transformPoint(arc.Point);
				// Arc radii are scaled by scaleX and scaleY in both scale modes, since
				// transformPoint only moves points.
				arc.Radius = new NGraphics.Custom.Models.Size(scaleX * arc.Radius.Width, scaleY * arc.Radius.Height);
			}
			foreach (var curve in curveOperations) {
				curve.Start = transformPoint(curve.Start);
				curve.End = transformPoint(curve.End);
				curve.FirstControlPoint = transformPoint(curve.FirstControlPoint);
				curve.SecondControlPoint = transformPoint(curve.SecondControlPoint);
			}
			foreach (var line in lineOperations) {
				line.Start = transformPoint(line.Start);
				line.End = transformPoint(line.End);
			}
			foreach (var move in moveOperations) {
				move.Start = transformPoint(move.Start);
				move.End = transformPoint(move.End);
			}
			// The scale transform is applied to the canvas only around the callback, and its
			// inverse is applied right after it.
			canvas.Transform(scaleTransform);
			callback(svg);
			canvas.Transform(scaleTransformInverted);
		}

		protected Graphic LoadSVGFromStream(Stream stream) {
			return new SvgReader(new StreamReader(stream), new StylesParser(new ValuesParser()), new ValuesParser()).Graphic;
		}

	}
}
