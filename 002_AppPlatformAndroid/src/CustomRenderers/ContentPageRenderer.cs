/*
 * Replaces the Android action bar of the app's ContentPage with a custom view: the page title in a
 * Forms label on the left and the page's ToolbarStackLayout on the right. When the title or the
 * toolbar's size, padding, spacing or children change, SetActionBarItems builds a fresh
 * CustomActionBar that renders both Forms layouts natively. That view gives the toolbar its
 * measured width and the title the rest.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using App.Platform.Forms.Pages;
using System;
using System.ComponentModel;
using System.Runtime;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(App.Platform.Forms.Pages.ContentPage), typeof(App.Platform.Android.CustomRenderers.ContentPageRenderer))]
namespace App.Platform.Android.CustomRenderers {
	using ContentPage = App.Platform.Forms.Pages.ContentPage;
	public partial class ContentPageRenderer : PageRenderer {
		public ContentPage Page {
			get { return Element as ContentPage; }
		}

		protected StackLayout TitleLabelLayout { get; set; }
		protected Label TitleLabel;

		public ContentPageRenderer() {
			TitleLabelLayout = new StackLayout();
			TitleLabel = new Label();
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Page> e) {
			base.OnElementChanged(e);

			if (e.NewElement != null)
			{
				StackLayout toolbarStackLayout = Page.ToolbarStackLayout;
				// Only these layout-affecting properties rebuild the bar; other toolbar property
				// changes are ignored.
				toolbarStackLayout.PropertyChanged += (sender, e1) => {
					if (e1.PropertyName == "WidthRequest" || e1.PropertyName == "HeightRequest" || e1.PropertyName == "Padding" || e1.PropertyName == "Spacing") {
						SetActionBarItems();
					}
                };

				TitleLabelLayout.LayoutChanged += (sender, e1) => {
					SetActionBarItems();
				};
				toolbarStackLayout.ChildAdded += (sender, e1) => {
					SetActionBarItems();
				};

				TitleLabel.Text = Page.Title;
				SetActionBarItems();
			}
        }

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) {
			base.OnElementPropertyChanged(sender, e);

			if (e.PropertyName == "Title") {
				TitleLabel.Text = Page.Title;
            }

			// Changing this page property forces a rebuild of the bar.
			if (e.PropertyName == ContentPage.ToolbarUpdateDummyProperty.PropertyName) {
				SetActionBarItems();
			}
        }

		protected void SetActionBarItems() {
			Activity activity = Context as Activity;
			ActionBar actionBar = activity.ActionBar;

			// The same label is reused across rebuilds, so it is added only on the first call
			// rather than once per rebuild.
			if (TitleLabelLayout.Children.Count == 0) {
				TitleLabelLayout.Children.Add(TitleLabel);
			}
			
			if (actionBar != null) {
				actionBar.SetDisplayShowCustomEnabled(true);
				actionBar.SetDisplayShowTitleEnabled(true);
				// Parenting the title layout to the page puts it in the page's tree before the
				// page styler restyles it and the toolbar.
				TitleLabelLayout.Parent = Page;
				Page.Styler.RestyleSubtree(TitleLabelLayout);
				Page.Styler.RestyleSubtree(Page.ToolbarStackLayout);
				// A new custom view is built on every call and replaces the previous one.
				actionBar.CustomView = new CustomActionBar(activity, TitleLabelLayout, Page.ToolbarStackLayout);
				// Posting defers the layout request until the view is attached, so OnLayout runs
				// and sizes both halves.
				actionBar.CustomView.Post(() => actionBar.CustomView.RequestLayout());
			}
		}

		/// <summary>
		/// Hosts native renderers of the two Forms layouts and places them side by side in
		/// OnLayout.
		/// </summary>
		private class CustomActionBar : ViewGroup {
			protected ViewGroup androidTitleLayout;
			protected ViewGroup androidToolbarLayout;

			public CustomActionBar(Context context, StackLayout titleLayout, StackLayout toolbarLayout) : base(context) {
				this.titleLayout = titleLayout;
				this.toolbarLayout = toolbarLayout;

				androidTitleLayout = (ViewGroup) Xamarin.Forms.Platform.Android.Platform.CreateRenderer(titleLayout);
				androidToolbarLayout = (ViewGroup) Xamarin.Forms.Platform.Android.Platform.CreateRenderer(toolbarLayout);

				AddView(androidTitleLayout);
				AddView(androidToolbarLayout);
            }

			protected StackLayout titleLayout;
			protected StackLayout toolbarLayout;

			protected override void OnLayout(bool changed, int l, int t, int r, int b) {
                float density = Xamarin.Forms.Forms.Context.Resources.DisplayMetrics.Density;

                // Width is unbounded so the toolbar reports its natural width; the height is
                // converted to units.
                SizeRequest sr = toolbarLayout.Measure(Double.PositiveInfinity, (b - t) / density);
				// Example: with density 2 and a bar 720 by 112 pixels, a toolbar measured at 100
				// units is 200 pixels wide, so the title renderer spans pixels 0 to 520 and the
				// toolbar 520 to 720.
				int androidToolbarWidth = (int) ((sr.Request.Width) * density);

				androidTitleLayout.Layout(0, 0, r - l - androidToolbarWidth, b - t);
				androidToolbarLayout.Layout(r - l - androidToolbarWidth, 0, r - l, b - t);

                // The Forms layouts are also laid out, in units, at the origin of their own native
                // containers: in the example, 260 by 56 and 100 by 56.
                titleLayout.Layout(new Xamarin.Forms.Rectangle(
					0, 0,
					(r - l - androidToolbarWidth) / density,
					(b - t) / density
                ));

				toolbarLayout.Layout(new Xamarin.Forms.Rectangle(
					0, 0,
					androidToolbarWidth / density,
					(b - t) / density
                ));
            }
		}
    }
}
