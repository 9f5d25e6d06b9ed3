/*
 * Holds an NGraphics Graphic together with how to fit, tint, border and shadow it. Each of these
 * is a bindable property, so it can be bound or styled. A renderer reads the values and passes its
 * canvas to DrawGraphic, which draws the graphic onto it.
 */
using NGraphics.Custom;
using NGraphics.Custom.Interfaces;
using Xamarin.Forms;

namespace App.Platform.Forms
{
	/// <summary>
	/// A frame that draws an SVG graphic, with a border and a shadow; the renderer draws it through
	/// DrawGraphic.
	/// </summary>
	public class SvgView : Frame
	{
		/// <summary>
		/// Defaults to null, and with no graphic DrawGraphic draws nothing.
		/// </summary>
		public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(Graphic), typeof(SvgView), null);
		/// <summary>
		/// Fits the whole graphic inside the bounds unless set otherwise.
		/// </summary>
		public static readonly BindableProperty AspectProperty = BindableProperty.Create(nameof(Aspect), typeof(Aspect), typeof(SvgView), Aspect.AspectFit);
		public static readonly BindableProperty TintColorProperty = BindableProperty.Create(nameof(TintColor), typeof(Color), typeof(SvgView), Color.Default);
		/// <summary>
		/// The default is written as 0.0 because a bindable property's default must match its
		/// declared type, here double.
		/// </summary>
		public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create(nameof(BorderWidth), typeof(double), typeof(SvgView), 0.0);
		/// <summary>
		/// Here the type is int, so the default is the integer 0.
		/// </summary>
		public static readonly BindableProperty BorderRadiusProperty = BindableProperty.Create(nameof(BorderRadius), typeof(int), typeof(SvgView), 0);
		public static readonly BindableProperty ShadowColorProperty = BindableProperty.Create(nameof(ShadowColor), typeof(Color), typeof(SvgView), Color.Default);
		public static readonly BindableProperty ShadowRadiusProperty = BindableProperty.Create(nameof(ShadowRadius), typeof(double), typeof(SvgView), 0.0);
		public static readonly BindableProperty ShadowOpacityProperty = BindableProperty.Create(nameof(ShadowOpacity), typeof(double), typeof(SvgView), 0.0);

		public Graphic Source
		{
			get { return (Graphic)GetValue(SourceProperty); }
			set { SetValue(SourceProperty, value); }
		}

		public Aspect Aspect
		{
			get { return (Aspect)GetValue(AspectProperty); }
			set { SetValue(AspectProperty, value); }
		}

		public Color TintColor
		{
			get { return (Color)GetValue(TintColorProperty); }
			set { SetValue(TintColorProperty, value); }
		}

		public double BorderWidth
		{
			get { return (double)GetValue(BorderWidthProperty); }
			set { SetValue(BorderWidthProperty, value); }
		}

		public int BorderRadius
		{
			get { return (int)GetValue(BorderRadiusProperty); }
			set { SetValue(BorderRadiusProperty, value); }
		}

		public Color ShadowColor
		{
			get { return (Color)GetValue(ShadowColorProperty); }
			set { SetValue(ShadowColorProperty, value); }
		}

		public double ShadowRadius
		{
			get { return (double)GetValue(ShadowRadiusProperty); }
			set { SetValue(ShadowRadiusProperty, value); }
		}

		public double ShadowOpacity
		{
			get { return (double)GetValue(ShadowOpacityProperty); }
			set { SetValue(ShadowOpacityProperty, value); }
		}

		/// <summary>
		/// Leaves the canvas untouched when Source is null.
		/// </summary>
		public void DrawGraphic(ICanvas canvas)
		{
			Source?.Draw(canvas);
		}
	}
}
