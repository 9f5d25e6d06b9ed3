// Stand-in for XLabs.Forms.Controls (XLabs is not served): plain Xamarin.Forms views with the
// bindable properties the app sets; the platform renderers read them.
using Xamarin.Forms;

namespace XLabs.Forms.Controls
{
	public class ExtendedEntry : Entry
	{
		public static readonly BindableProperty PlaceholderTextColorProperty =
			BindableProperty.Create(nameof(PlaceholderTextColor), typeof(Color), typeof(ExtendedEntry), Color.Default);

		public Color PlaceholderTextColor
		{
			get { return (Color)GetValue(PlaceholderTextColorProperty); }
			set { SetValue(PlaceholderTextColorProperty, value); }
		}

		public static readonly BindableProperty HasBorderProperty =
			BindableProperty.Create(nameof(HasBorder), typeof(bool), typeof(ExtendedEntry), true);

		public bool HasBorder
		{
			get { return (bool)GetValue(HasBorderProperty); }
			set { SetValue(HasBorderProperty, value); }
		}
	}

	public class ExtendedSwitch : Switch
	{
		public static readonly BindableProperty TintColorProperty =
			BindableProperty.Create(nameof(TintColor), typeof(Color), typeof(ExtendedSwitch), Color.Default);

		public Color TintColor
		{
			get { return (Color)GetValue(TintColorProperty); }
			set { SetValue(TintColorProperty, value); }
		}
	}

	public class CircleImage : Image
	{
	}
}
