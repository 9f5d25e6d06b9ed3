/*
 * Shows a service's title above an arrow image in a list cell, and also uses the title as the
 * view's StyleId.
 */
using System;
using App.Platform.Forms;
using App.Platform.Ioc.SimpleAdvancedInjector;
using Member.Base.Api.Models.Serialize.Service;

namespace Member.Base.Cells {
	[Provides (typeof (ServiceCell))]
	public class ServiceCell : ViewCell {
		public ServiceCell () : base () { }

		protected override void SetupUI () {
			// NameLabel is created here because OnModelUpdated writes to it when a model arrives.
			NameLabel = new Xamarin.Forms.Label { };
			View = new Xamarin.Forms.StackLayout {
				Children = {
					NameLabel,
					GetArrowImage()
				}
			};
		}

		protected override void OnModelUpdated (object model) {
			var serviceModel = model as Index;
			NameLabel.Text = serviceModel.ServiceTitle;
			View.StyleId = serviceModel.ServiceTitle;
		}
	}
}
