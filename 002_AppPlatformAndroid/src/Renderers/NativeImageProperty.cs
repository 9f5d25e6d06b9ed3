/*
 * Stores a rendered bitmap on a Forms element as an attached property, with a separate one for
 * each slot type. It also registers the icon and background variants as singleton ImageProperty
 * providers.
 */
using App.Platform.Forms.FSS.Renderers;
using App.Platform.Ioc.SimpleAdvancedInjector;
using Xamarin.Forms;

namespace App.Platform.Android.Renderers
{
	/// <summary>
	/// Puts a rendered SVG bitmap into one slot of an element's native view: its icon or its
	/// background.
	/// </summary>
	public class NativeImageProperty<TProperty> : ImageProperty<TProperty>
	{
		/// <summary>
		/// The name includes TProperty, e.g. "BitmapIIcon" and "BitmapIBackground". Each closed
		/// generic type also gets its own static field, so the two slots hold separate bitmaps.
		/// </summary>
		public static readonly BindableProperty BitmapProperty = BindableProperty.CreateAttached("Bitmap" + typeof(TProperty).Name, typeof(global::Android.Graphics.Bitmap), typeof(NativeImageProperty<TProperty>), null);

		/// <summary>
		/// Uses the Android platform's renderer property.
		/// </summary>
		protected override BindableProperty RendererProperty => Xamarin.Forms.Platform.Android.Platform.RendererProperty;

		protected override void SetImageToNativeElement(VisualElement element, object nativeImage)
		{
			element.SetValue(BitmapProperty, nativeImage);
		}

		/// <summary>
		/// Clearing returns the attached value to its null default.
		/// </summary>
		protected override void ClearImageFromNativeElement(VisualElement element)
		{
			element.ClearValue(BitmapProperty);
		}
	}

	[Provides(typeof(ImageProperty<IIcon>), Singleton = true)]
	public class IconProperty : NativeImageProperty<IIcon>
	{
	}

	[Provides(typeof(ImageProperty<IBackground>), Singleton = true)]
	public class BackgroundProperty : NativeImageProperty<IBackground>
	{
	}
}
