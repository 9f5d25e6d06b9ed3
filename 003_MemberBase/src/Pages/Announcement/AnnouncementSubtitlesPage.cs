/*
 * Lists the distinct announcement subtitles in one category. LoadPageAsync fetches announcements
 * using filters from PrepareRequest, keeps one per subtitle, and sorts them alphabetically. A tap
 * pushes AnnouncementsPage preset with the same category and the chosen subtitle.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using App.Platform.Api;
using App.Platform.Ioc.SimpleAdvancedInjector;
using Member.Base.Api.Controllers.Media;
using Member.Base.Api.Models.Announcements.Index;
using Member.Base.Api.Models.Serialize;
using Member.Base.Commands;
using Member.Base.Cells;
using AnnouncementCategory = Member.Base.Api.Models.Serialize.AnnouncementCategory;

namespace Member.Base.Pages.Announcement
{
	[Provides(typeof(AnnouncementSubtitlesPage))]
	public class AnnouncementSubtitlesPage : AsyncStarredListViewPage<AnnouncementSubtitleCell>
	{
		public AnnouncementSubtitlesPage()
		{
		}

		public AnnouncementCategory.Index AnnouncementCategory { get; set; }

		protected override void SetupUI()
		{
			Title = Localization.AnnouncementsPage.Title;
			base.SetupUI();
		}

		protected override Task OnItemTapped(Object item)
		{
			new PushNavigationCommand<AnnouncementsPage>(Navigation, (page) =>
			{
				page.AnnouncementCategory = AnnouncementCategory;
				page.SubTitle = (item as Api.Models.Serialize.Announcement.Index).SubTitle;
			}).Execute(null);
			// Navigation is started without being awaited, and an already completed task is
			// returned, so the caller's await finishes at once.
			return Task.FromResult(false);
		}

		protected async override Task LoadPageAsync()
		{
			var request = PrepareRequest();
			var controller = new AnnouncementsController();
			var response = await controller.IndexAsync(request);
			// Any non-OK status becomes an exception that propagates to whatever awaits
			// LoadPageAsync.
			if (response.StatusCode != StatusCode.OK)
				throw new InvalidOperationException();

			// Keeps the first announcement of each subtitle group; for example, subtitles B, A, B
			// yield two items ordered A, B.
			ListView.ItemsSource = response.Announcements
				.GroupBy(x => x.SubTitle).Select(x => x.First())
				.OrderBy(x => x.SubTitle).ToList();
		}

		/// <summary>
		/// CategoryIds is null when no category is set, Starred follows the base page's
		/// ShowStarred, and Kind is left null.
		/// </summary>
		protected virtual Request PrepareRequest()
		{
			return new Request
			{
				UnifiedFilters = new Request.UnifiedFiltersHash
				{
					CategoryIds = AnnouncementCategory?.Id,
					Starred = ShowStarred,
					Kind = null,
				},
			};
		}

	}
}
