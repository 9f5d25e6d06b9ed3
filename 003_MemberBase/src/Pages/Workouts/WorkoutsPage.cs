/*
 * Shows workouts in a searchable list that can be filtered to starred items. Each load sends the
 * starred flag and the search text to the workouts index endpoint and binds the returned workouts
 * to the list. Tapping a row opens a workout page for that row's id.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using App.Platform.Ioc.SimpleAdvancedInjector;
using Member.Base.Api.Controllers.Media;
using Member.Base.Api.Models.Serialize.Workout;
using Member.Base.Api.Models.Workouts.Index;
using Member.Base.Cells;
using Member.Base.Commands;
using Member.Base.Models;
using Xamarin.Forms;

namespace Member.Base.Pages.Workouts
{
	[Provides(typeof(WorkoutsPage))]
	public class WorkoutsPage : AsyncStarredListViewPage<WorkoutCell>
	{
		public WorkoutsPage() : base()
		{
		}

		#region AsyncStarredListViewPage implementation

		public override void UpdateView()
		{
			Title = Localization.WorkoutsPage.Title;
			SearchBar.Placeholder = Localization.WorkoutsPage.SearchPlaceholder;

			base.UpdateView();
		}

		protected override Task OnItemTapped(object item)
		{
			new PushNavigationCommand<WorkoutPage>(Navigation, (WorkoutPage page) => {
				// The as-cast yields null for any other item type, and reading Id on it then
				// throws.
				page.ModelId = (item as Api.Models.Serialize.Workout.Index).Id;
			}).Execute(null);

			// Navigation is started by Execute without being awaited, and an already completed
			// task is returned.
			return Task.FromResult(false);
		}

		protected override void SetupListViewHeader()
		{
			ListView.Header = SearchBar;
		}

		#endregion

		protected async override Task LoadPageAsync()
		{
			var request = new Api.Models.Workouts.Index.Request {
				UnifiedFilters = new Api.Models.Workouts.Index.Request.UnifiedFiltersHash {
					Starred = ShowStarred,
					Fulltext = SearchBar.Text
				}
			};

			var response = await new WorkoutsController().IndexAsync(request);

			// Any status other than Ok throws an exception with no message, and the list keeps its
			// previous items.
			if (response.StatusCode != App.Platform.Api.StatusCode.Ok)
			{
				throw new Exception();
			}
				
			ListView.ItemsSource = response.Workouts;
		}
	}
}
