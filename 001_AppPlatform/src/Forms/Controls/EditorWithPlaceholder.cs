/*
 * An editor with a bindable placeholder text color that defaults to Color.Default, so the color
 * can be bound or styled like the other properties.
 */
using Xamarin.Forms;

namespace App.Platform.Forms.Controls
{
	public class EditorWithPlaceholder : Editor
	{
		public static readonly BindableProperty PlaceholderTextColorProperty =
			BindableProperty.Create(nameof(PlaceholderTextColor), typeof(Color), typeof(EditorWithPlaceholder), Color.Default);

		public Color PlaceholderTextColor
		{
			get { return (Color)GetValue(PlaceholderTextColorProperty); }
			set { SetValue(PlaceholderTextColorProperty, value); }
		}
	}
}
