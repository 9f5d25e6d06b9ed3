/*
 * A cell that shows an announcement's SubTitle instead of its name, with an arrow image beside it,
 * for lists grouped by subtitle.
 */
using System;
using Xamarin.Forms;
using App.Platform.Forms;
using App.Platform.Ioc.SimpleAdvancedInjector;
using Member.Base.Api.Models.Serialize;
using Announcement = Member.Base.Api.Models.Serialize.Announcement;

namespace Member.Base.Cells
{
	[Provides(typeof(AnnouncementSubtitleCell))]
	public class AnnouncementSubtitleCell : App.Platform.Forms.ViewCell
	{
		public AnnouncementSubtitleCell()
		{
		}

		protected override void SetupUI()
		{
			NameLabel = new Label();
			View = new StackLayout
			{
				Children =
				{
					NameLabel,
					GetArrowImage(),
				},
			};
		}
		protected override void OnModelUpdated(Object model)
		{
			// Expects the model to be an Announcement.Index.
			var announcement = model as Announcement.Index;
			NameLabel.Text = announcement.SubTitle;
		}
	}
}
