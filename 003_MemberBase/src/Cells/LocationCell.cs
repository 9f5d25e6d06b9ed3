/*
 * Shows one location as a list cell: SetupUI builds a stack holding a single name label, and each
 * model update writes the location's name into that label.
 */
using System;

using Xamarin.Forms;

using App.Platform.Forms.Controls;
using Member.Base.Api.Models.Serialize.Location;
using App.Platform.Ioc.SimpleAdvancedInjector;

namespace Member.Base.Cells
{
	[Provides(typeof(LocationCell))]
	public class LocationCell : App.Platform.Forms.ViewCell
	{
		public LocationCell()
		{
		
		}

		protected override void SetupUI()
		{
			NameLabel = new Label();

			View = new StackLayout()
			{
				Children =
				{
					NameLabel
				}
			};
		}

		/// <summary>
		/// The model is treated as a location Index, and its Name is the only field shown.
		/// </summary>
		protected override void OnModelUpdated(object model)
		{
			Member.Base.Api.Models.Serialize.Location.Index location = model as Member.Base.Api.Models.Serialize.Location.Index;

			NameLabel.Text = location.Name;
		}
	}
}
