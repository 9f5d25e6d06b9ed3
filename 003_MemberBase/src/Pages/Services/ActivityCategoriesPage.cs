/*
 * Lists activity categories that match the search bar text and opens the services page for the
 * tapped category. LoadPageAsync sends the search text as a full-text filter, throws on any
 * non-success status, and binds the returned categories to the list. A tap pushes ServicesPage
 * with its ActivityCategory set, and that page then filters its services by the category.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using XLabs.Ioc;
using App.Platform.Api;
using App.Platform.Ioc.SimpleAdvancedInjector;
using App.Platform.Forms.Controls;
using Member.Base.Exceptions.Api;
using Member.Base.Commands;
using Member.Base.Api;
using Member.Base.Api.Controllers.Services;
using Member.Base.Api.Models.ActivityCategories;

namespace Member.Base.Pages.Services
{
	[Provides(typeof(ActivityCategoriesPage))]
	public class ActivityCategoriesPage : Member.Base.Pages.AsyncBaseListViewPage<Cells.ActivityCategoryCell>
	{
		public ActivityCategoriesPage()
		{
		}

		protected override void SetupUI()
		{
			base.SetupUI ();
			Title = this.Localization.ActivityCategoriesPage.Title;
			SearchBar.Placeholder = this.Localization.ActivityCategoriesPage.SearchPlaceholder;
		}

		protected override Task OnItemTapped(object item)
		{
			// The item is cast with as, so an item of another type becomes null. ServicesPage then
			// sends no activity-category filter, because it reads ActivityCategory?.Id.
			new PushNavigationCommand<Pages.Services.ServicesPage>(Navigation, (page) => {
				var activityCategory = item as Api.Models.Serialize.ActivityCategory.Index;
				page.ActivityCategory = activityCategory;
			}).Execute(null);

			// Returns an already completed task, so the tap handler does not wait for the push to
			// finish.
			return Task.FromResult(false);
		}

		protected override void SetupListViewHeader()
		{
			// The search bar and its description label share the list header, so they scroll
			// together with the items.
			ListView.Header = new StackLayout()
			{
				Children =
				{
					SearchBar,
					new Label()
					{
						Text = this.Localization.ActivityCategoriesPage.SearchDescription, 
						ClassId = "HeaderLabel",
					} 
				}
			};
		}

		protected override async Task LoadPageAsync()
		{
			var request = new Member.Base.Api.Models.ActivityCategories.Index.Request()
			{
				UnifiedFilters = new Member.Base.Api.Models.ActivityCategories.Index.Request.UnifiedFiltersHash()
				{
					Fulltext = SearchBar.Text
				}
			};

			var response = await (new ActivityCategoriesController()).IndexAsync(request);

			if(response.StatusCode != StatusCode.Success)
			{
				// On failure the exception leaves ItemsSource as it was, so earlier results stay
				// on screen.
				throw new GettingModelsRawFailedException(response.StatusCode);
			}

			ListView.ItemsSource = response.ActivityCategories;
		}
	}
}
