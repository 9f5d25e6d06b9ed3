/*
 * Android renderer for EditorWithPlaceholder that shows the placeholder as the native EditText
 * hint and copies the hint color, text color and background color onto the control.
 * OnElementChanged applies all four once when an element is attached. OnElementPropertyChanged
 * then reapplies only the values tied to the bindable property that changed.
 */
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using App.Platform.Forms.Controls;

using EditTextAndroid = Android.Widget.EditText;

[assembly: ExportRenderer (
	typeof(EditorWithPlaceholder),
	typeof(App.Platform.Android.CustomRenderers.EditorWithPlaceholderRenderer))]
namespace App.Platform.Android.CustomRenderers {
	public class EditorWithPlaceholderRenderer : EditorRenderer {
		public EditorWithPlaceholderRenderer()
		{

		}

		protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
		{
			base.OnElementChanged(e);

			// On detach, when NewElement is null, the control is left as it is.
			if (e.NewElement != null)
			{
				var editorWithPlaceholder = e.NewElement as EditorWithPlaceholder;

				Control.Hint = editorWithPlaceholder.Placeholder;
				Control.SetHintTextColor(editorWithPlaceholder.PlaceholderTextColor.ToAndroid());
				Control.SetTextColor(editorWithPlaceholder.TextColor.ToAndroid());
				Control.SetBackgroundColor(editorWithPlaceholder.BackgroundColor.ToAndroid());
			}
		}

		protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
			base.OnElementPropertyChanged(sender, e);

			// The cast uses as; the assembly registration maps this renderer to
			// EditorWithPlaceholder only.
			var editorWithPlaceholder = Element as EditorWithPlaceholder;

			// A new placeholder also reapplies the hint color, so both stay in step.
			if (e.PropertyName == EditorWithPlaceholder.PlaceholderProperty.PropertyName) {
				Control.Hint = editorWithPlaceholder.Placeholder;
				Control.SetHintTextColor(editorWithPlaceholder.PlaceholderTextColor.ToAndroid());
			}
            
			if (e.PropertyName == EditorWithPlaceholder.PlaceholderTextColorProperty.PropertyName) {
				Control.SetHintTextColor(editorWithPlaceholder.PlaceholderTextColor.ToAndroid());
			}
            
			if (e.PropertyName == Editor.TextColorProperty.PropertyName) {
				Control.SetTextColor(editorWithPlaceholder.TextColor.ToAndroid());
			}
            
			if (e.PropertyName == VisualElement.BackgroundColorProperty.PropertyName) {
				Control.SetBackgroundColor(editorWithPlaceholder.BackgroundColor.ToAndroid());
			}
		}
	}
}
