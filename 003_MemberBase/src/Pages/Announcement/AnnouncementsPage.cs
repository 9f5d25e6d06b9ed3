/*
 * Lists announcements for a category, filtered by the current tag, the starred state and the
 * search text, and opens an announcement when it is tapped. LoadPageAsync builds its request
 * through PrepareRequest, then keeps only items matching SubTitle and sorts them by name. A tapped
 * item either opens an AnnouncementPage or is fetched in full and shown in a PDF preview.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using Xamarin.Forms;
using App.Platform.Forms.Pages.Documents;
using App.Platform.Api;
using App.Platform;
using App.Platform.Forms.Controls;
using App.Platform.Commands;
using Member.Base.Api.Models;
using Member.Base.Api.Models.Announcements;
using Member.Base.Api.Models.Announcements.Show;
using Member.Base.Api.Models.Serialize.Announcement;
using Member.Base.Api.Controllers;
using Member.Base.Api.Controllers.Media;
using Member.Base.Api.Controllers.Stats;
using Member.Base.Commands;
using Member.Base.Cells;
using Member.Base.Api.Models.Serialize;
using Member.Base.Api.Controllers.Media;
using Member.Base.Stopwatch;
using App.Platform.Media.Audio;
using Member.Base.Models.Settings;
using Member.Base.Api.Models.Serialize.AnnouncementCategory;
using App.Platform.Ioc.SimpleAdvancedInjector;
using XLabs.Ioc;

namespace Member.Base.Pages.Announcement {
	[Provides(typeof(AnnouncementsPage))]
	public class AnnouncementsPage :
		AsyncStarredListViewPage<AnnouncementCell> {
		public AnnouncementsPage() : base() { }

		public Member.Base.Api.Models.Serialize.AnnouncementCategory.Index AnnouncementCategory { get; set; }
		public string SubTitle { get; set; }

		protected override void SetupUI() {
			base.SetupUI();

			Title = Localization.AnnouncementsPage.Title;
			SearchBar.Placeholder = Localization.AnnouncementsPage.SearchPlaceholder;
		}
			
		protected override async Task OnItemTapped(object item) {
			var model = item as Member.Base.Api.Models.Serialize.Announcement.Index;

			StatsController.TrackAnnouncementView(model.Id);

			// Page-kind items record only a view and push the detail page, which loads the
			// announcement itself from ModelId. Every other kind also records a play and opens a
			// preview.
			if (model.Kind == Member.Base.Api.Models.Serialize.Announcement.Index.KindEnum.Page) {
				new PushNavigationCommand<AnnouncementPage>(Navigation, (page) => {
					page.ModelId = model.Id;
				}).Execute(null);
				return;
			}

			StatsController.TrackAnnouncementPlay(model.Id);

			// The full announcement is fetched to get the Url passed to PreviewPage. The preview
			// is pushed only after this fetch completes.
			Member.Base.Api.Models.Announcements.Show.Response announcementResponse = await (new AnnouncementsController()).ShowAsync(model.Id);

			var announcement = announcementResponse.Announcement;
			new PushNavigationCommand<PreviewPage>(Navigation, (page) => {
				page.PreviewPDF(announcement.Name, announcement.Url);
			}).Execute(null);
		}

		protected override void SetupListViewHeader() {
			ListView.Header = SearchBar;
		}

		protected override async Task LoadPageAsync() {
			Member.Base.Api.Models.Announcements.Index.Request request = PrepareRequest();

			Member.Base.Api.Models.Announcements.Index.Response response = await (new AnnouncementsController()).IndexAsync(request);

			if (response.StatusCode != StatusCode.OK)
				throw new Exception();

			// A null SubTitle keeps every item; otherwise only exact matches remain, e.g. SubTitle
			// "A" drops items whose SubTitle is "B" or null. The query is deferred, so it runs
			// when the list enumerates it.
			ListView.ItemsSource = response.Announcements.Where(x => x.SubTitle == SubTitle || SubTitle == null)
										.OrderBy(x => x.Name);
		}

		/// <summary>
		/// Subclasses may override this to change the filters. A null category or no current tag
		/// leaves that id null, and the search bar's text at load time becomes the full-text
		/// filter.
		/// </summary>
		protected virtual Member.Base.Api.Models.Announcements.Index.Request PrepareRequest() {
			var request = new Member.Base.Api.Models.Announcements.Index.Request();
			request.UnifiedFilters = new Member.Base.Api.Models.Announcements.Index.Request.UnifiedFiltersHash() {
				CategoryIds = AnnouncementCategory?.Id,
				TagIds = Resolver.Resolve<Api.Tags>().Current?.Id,
				Starred = ShowStarred,
				Fulltext = SearchBar.Text,
				Kind = null
			};
			return request;
		}
	}
}
