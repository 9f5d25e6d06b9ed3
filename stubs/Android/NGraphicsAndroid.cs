// Stand-in for NGraphics' Android platform (not served), a renderer, so a plain one: canvases over
// bitmaps of the asked size that draw nothing.
namespace NGraphics.Android.Custom
{
	using NGraphics.Custom.Interfaces;
	using NGraphics.Custom.Models;
	using NGraphics.Custom.Models.Transforms;

	public class BitmapImage : IImage
	{
		public BitmapImage(global::Android.Graphics.Bitmap bitmap)
		{
			Bitmap = bitmap;
		}

		public global::Android.Graphics.Bitmap Bitmap { get; }
	}

	public class CanvasCanvas : ICanvas
	{
		public CanvasCanvas(global::Android.Graphics.Canvas canvas)
		{
			Canvas = canvas;
		}

		public global::Android.Graphics.Canvas Canvas { get; }

		public void Transform(Transform t)
		{
		}
	}

	public class BitmapCanvas : CanvasCanvas, IImageCanvas
	{
		readonly BitmapImage image;

		public BitmapCanvas(Size size, double scale) : this(new global::Android.Graphics.Bitmap((int)(size.Width * scale), (int)(size.Height * scale)), size)
		{
		}

		BitmapCanvas(global::Android.Graphics.Bitmap bitmap, Size size) : base(new global::Android.Graphics.Canvas(bitmap))
		{
			image = new BitmapImage(bitmap);
			Size = size;
		}

		public Size Size { get; }

		public IImage GetImage() => image;
	}

	public class AndroidPlatform
	{
		public IImageCanvas CreateImageCanvas(Size size, double scale, bool transparency)
		{
			return new BitmapCanvas(size, scale);
		}
	}
}

namespace XLabs.Forms.Controls
{
	/// <summary>Stand-in for XLabs' Android entry renderer: an entry renderer.</summary>
	public class ExtendedEntryRenderer : Xamarin.Forms.Platform.Android.EntryRenderer
	{
	}
}
