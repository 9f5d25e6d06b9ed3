/*
 * Extends the XLabs entry renderer so the native text is vertically centered and the control's
 * background follows the Forms BackgroundColor. Both happen when an element is attached, and the
 * background is reapplied whenever that property changes.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using App.Platform.Forms.Controls;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using XFormsView = Xamarin.Forms.View;

[assembly: ExportRenderer (typeof(ExtendedEntry), typeof(App.Platform.Android.CustomRenderers.ExtendedEntryRenderer))]
namespace App.Platform.Android.CustomRenderers {
	public class ExtendedEntryRenderer : XLabs.Forms.Controls.ExtendedEntryRenderer {
		public ExtendedEntryRenderer()
		{

		}

		protected override void OnElementChanged(ElementChangedEventArgs<Entry> e) {
			base.OnElementChanged(e);

			// Detaching needs no setup.
			if (e.NewElement == null) return;

			// The native control may not exist yet, so these steps are skipped rather than
			// dereferencing null.
			if (Control != null) {
				Control.Gravity = global::Android.Views.GravityFlags.CenterVertical;
				Control.SetBackgroundColor(e.NewElement.BackgroundColor.ToAndroid());
			}
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) {
			base.OnElementPropertyChanged(sender, e);

			if (e.PropertyName == VisualElement.BackgroundColorProperty.PropertyName) {
				if (Control != null) {
					Control.SetBackgroundColor(Element.BackgroundColor.ToAndroid());
				}
			}
		}
	}
}
