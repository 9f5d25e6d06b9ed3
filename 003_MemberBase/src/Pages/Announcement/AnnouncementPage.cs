/*
 * Shows a single announcement. LoadPageAsync fetches it by ModelId, and OnPageLoaded copies its
 * name, subtitle and description into labels and embeds its URL as video HTML in a web view. A
 * layout handler keeps the web view at a 16:9 ratio of the content width.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using App.Platform.Forms.Pages.Documents;
using App.Platform.Utils;
using App.Platform.Forms.Controls;
using App.Platform.Api;
using App.Platform;
using App.Platform.Commands;
using App.Platform.Forms;
using Member.Base.Api.Controllers;
using Member.Base.Api.Controllers.Media;
using Member.Base.Api.Models;
using Member.Base.Api.Models.Serialize.Announcement;
using Member.Base.Api.Controllers.Stats;
using Member.Base.Api.Models.Announcements.Show;
using Member.Base.Commands;
using Member.Base.Cells;
using Member.Base.Api.Models.Serialize;
using Member.Base.Api.Controllers.Media;
using Member.Base.Pages;
using Member.Base.Stopwatch;
using App.Platform.Media.Audio;
using Member.Base.Models.Settings;
using Member.Base.Pages.Menu;
using App.Platform.Ioc.SimpleAdvancedInjector;

namespace Member.Base.Pages.Announcement {
	[Provides(typeof(AnnouncementPage))]
	public class AnnouncementPage : AsyncContentPage {
		public AnnouncementPage() : base() { }

		public Label TitleLabel { get; set; }

		public Label SubtitleLabel { get; set; }

		public ExtendedWebView WebView { get; set; }

		public Label DescriptionLabel { get; set; }

		/// <summary>
		/// Id of the announcement to fetch. It must be set before the page loads, as
		/// AnnouncementsPage does in its navigation callback.
		/// </summary>
		public long ModelId { get; set; }

		protected Member.Base.Api.Models.Serialize.Announcement.Show Model { get; set; }

		protected override void SetupControls() {
			TitleLabel = new Label {
				ClassId = "TitleLabel"
			};

			SubtitleLabel = new Label {
				ClassId = "SubtitleLabel"
			};

			WebView = new ExtendedWebView();

			DescriptionLabel = new Label() {
				ClassId = "DescriptionLabel"
			};
		}

		protected override void SetupLayout() {
			Content = new StackLayout {
				Children = {
					new StackLayout {
						Children = {
							TitleLabel,
							WebView
						}
					},
					DescriptionLabel
				}
			};

			(Content as StackLayout).LayoutChanged += (sender, e) => {
				var layout = (Content as StackLayout);
				// Worked example: a 360-wide layout with 8 padding on each side gives (360 - 16) /
				// 16 * 9 = 193.5 as the web view height.
				WebView.HeightRequest = (layout.Width - layout.Padding.Left - layout.Padding.Right) / 16 * 9;
			};
		}

		protected override async Task LoadPageAsync() {
			Response response = await (new AnnouncementsController()).ShowAsync(ModelId);

			// Any status other than OK throws before Model is assigned.
			if (response.StatusCode != StatusCode.OK)
				throw new Exception();

			Model = response.Announcement;
		}

		protected override void OnPageLoaded() {
			TitleLabel.Text = Model.Name;
			SubtitleLabel.Text = Model.SubTitle;
			DescriptionLabel.Text = Model.Description;

			// The embed is requested at twice the web view's current size. A null Url embeds an
			// empty string, while BaseUrl stays null.
			WebView.Source = new HtmlWebViewSource {
				Html = VideoNetworks.EmbedVideoCode(Model.Url ?? string.Empty, 
				                                      (float)WebView.Width * 2, 
				                                      (float)WebView.Height * 2),
				BaseUrl = Model.Url
			};
		}

		private void OnContentLayoutChanged(object sender, EventArgs e)
		{
			var layout = (Content as StackLayout);
			WebView.HeightRequest = (layout.Width - layout.Padding.Left - layout.Padding.Right) / 16 * 9;
		}
	}
}
