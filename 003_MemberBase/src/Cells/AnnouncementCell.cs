/*
 * Shows an announcement's name with a star toggle. SetupUI builds a label and a button wrapped in
 * a loading layout, and OnModelUpdated fills them from the bound Announcement.Index. A tap flips
 * Starred, sends the new value through StarsController, and then restyles the cell.
 */
using System;
using Xamarin.Forms;
using App.Platform.Forms;
using App.Platform.Ioc.SimpleAdvancedInjector;
using App.Platform.Forms.Controls;
using Member.Base.Api.Controllers.Tags;
using Member.Base.Api.Models.Serialize;
using Announcement = Member.Base.Api.Models.Serialize.Announcement;

namespace Member.Base.Cells
{
	[Provides(typeof(AnnouncementCell))]
	public class AnnouncementCell : App.Platform.Forms.ViewCell
	{
		public AnnouncementCell()
		{
		}

		public Button StarButton { get; set; }
		public LoadingStackLayout LoadingLayout { get; set; }

		protected override void SetupUI()
		{
			NameLabel = new Label();
			StarButton = new Button
			{
				Command = new Command(StarButtonClick),
			};

			View = new StackLayout
			{
				Children =
				{
					NameLabel,
					(LoadingLayout = new LoadingStackLayout
					{
						Children =
						{
							StarButton,
						},
					}),
				},
			};
		}


		/// <summary>
		/// Sets ClassId on the cell and switches the button's StyleId between filled and empty. It
		/// skips the button when StarButton is null.
		/// </summary>
		protected virtual void UpdateStyles(Boolean starred)
		{
			ClassId = starred ? "Starred" : String.Empty;
			if (StarButton != null)
				StarButton.StyleId = starred ? "Filled Star Button" : "Empty Star Button";
		}

		protected override void OnModelUpdated(Object model)
		{
			// Expects the model to be an Announcement.Index.
			var announcement = model as Announcement.Index;
			NameLabel.Text = announcement.Name;
			UpdateStyles(announcement.Starred);
		}

		protected async void StarButtonClick()
		{
			var announcement = (Model as Announcement.Index);
			// Flips the flag before the request, so the new state is what gets sent; for example,
			// false becomes true and true is posted.
			announcement.Starred = !announcement.Starred;
			await LoadingLayout.WaitForTask(async () =>
				await new StarsController().StarAnnouncement(announcement.Id, announcement.Starred)
			);
			// Restyling happens only after the awaited request returns.
			UpdateStyles(announcement.Starred);
		}
	}
}
