/*
 * Shows an activity category as a single image in a list cell. The model's logo URL is used when
 * it is non-empty; otherwise a placeholder SVG is applied through the resolved image helper. The
 * category name becomes the view's StyleId.
 */
using System;
using App.Platform;
using App.Platform.Forms;
using App.Platform.Ioc.SimpleAdvancedInjector;
using Xamarin.Forms;
using Member.Base.Api.Controllers;
using App.Platform.Forms.Controls;
using Member.Base.Api.Models.Serialize.ActivityCategory;
using Member.Base.Commands;
using Member.Base.Api;
using XLabs.Ioc;
using App.Platform.Forms.FSS.Renderers;
using App.Platform.Forms.FSS;

namespace Member.Base.Cells {
	[Provides (typeof (ActivityCategoryCell))]
	public class ActivityCategoryCell : App.Platform.Forms.ViewCell {
		public ActivityCategoryCell () : base () { }

		/// <summary>
		/// Created by the property initializer, so Image already exists when SetupUI places it in
		/// the layout.
		/// </summary>
		public Xamarin.Forms.Image Image { get; set; } = new Xamarin.Forms.Image();

		protected override void SetupUI () {
			View = new StackLayout {
				Children = {
					Image
				}
			};
		}

		protected override void OnModelUpdated (object model) {
			// The model must be an ActivityCategory Index, because the as-cast yields null for any
			// other type.
			var m = model as Member.Base.Api.Models.Serialize.ActivityCategory.Index;

			if (!string.IsNullOrEmpty(m.LogoUrl)) {
				Image.Source = m.LogoUrl;
			} else {
				Resolver.Resolve<ImageProperty<IIcon>>().Apply(Image, Aspect.Fill, 
						        ScaleMode.ScaleToFit,
						        "Images/Cells/Activities/ActivityCategoryPlaceholder.svg");
			}

			View.StyleId = m.Name;
		}
	}
}
