/*
 * Declares loading an SVG graphic from a resource and rendering it with aspect, scale mode, size,
 * padding and optional tint, plus a description string built from those settings.
 */
using Xamarin.Forms;
using NGraphics.Custom;
using App.Platform.Forms.Resources;

namespace App.Platform.Forms.FSS
{
	public interface ISvgImageProvider
	{
		Graphic LoadSvgFromResource (string image);

		object Render (string image, Aspect aspect, ScaleMode scaleMode, Size size, Thickness padding, Color? tintColor);

		string ComputeImageDescription (string image, Aspect aspect, Size size, Thickness padding, Color? tintColor);
	}

	public enum ScaleMode
	{
		Linear,
		NinePatch,
		/// <summary>
		/// AspectFit and ScaleToFit share Linear's value, so only Linear and NinePatch are distinct
		/// modes.
		/// </summary>
		AspectFit = Linear,
		ScaleToFit = Linear,
	}
}
