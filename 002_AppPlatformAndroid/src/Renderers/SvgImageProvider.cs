/*
 * Supplies the Android side of SvgHelper: the screen density as the scale, an NGraphics Android
 * canvas to draw into, and the Bitmap taken from the finished canvas.
 */
using App.Platform.Forms.FSS;
using App.Platform.Forms.FSS.Renderers;
using App.Platform.Ioc.SimpleAdvancedInjector;
using NGraphics.Android.Custom;
using NGraphics.Custom.Interfaces;

namespace App.Platform.Android.Renderers
{
	/// <summary>
	/// Renders the app's SVG resources into Android bitmaps at the screen's density.
	/// </summary>
	[Provides(typeof(ISvgImageProvider), Singleton = true)]
	public class SvgImageProvider : SvgHelper
	{
		/// <summary>
		/// The density gives pixels per unit, e.g. 3.0 means three pixels for each unit.
		/// </summary>
		protected override float ScreenScale => Xamarin.Forms.Forms.Context.Resources.DisplayMetrics.Density;

		protected override IImageCanvas CreateImageCanvas(Xamarin.Forms.Size size, double scale)
		{
			return new AndroidPlatform().CreateImageCanvas(new NGraphics.Custom.Models.Size(size.Width, size.Height), scale, true);
		}

		protected override object ConvertCanvasToNativeImage(IImageCanvas canvas)
		{
			// Relies on the canvas from CreateImageCanvas yielding a BitmapImage.
			return (canvas.GetImage() as BitmapImage).Bitmap;
		}
	}
}
