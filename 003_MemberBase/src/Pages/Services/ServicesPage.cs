/*
 * Lists services narrowed by the starred toggle, the tapped activity category, the current service
 * category and location, and the search text, sorted by name. UpdateView names the page after the
 * current service category and falls back to the localized title. It runs each time the page
 * appears. The bottom toolbar reloads the list whenever the service category changes, so the next
 * request picks up the new category id.
 */
using System;
using System.Threading.Tasks;

using XLabs.Ioc;
using Xamarin.Forms;
using App.Platform.Api;
using App.Platform.Ioc.SimpleAdvancedInjector;
using App.Platform.Forms.Controls;
using App.Platform.Forms.Pages;
using Member.Base.Exceptions.Api;
using Member.Base.Commands;
using Member.Base.Api;
using Member.Base.Api.Controllers.Services;
using Member.Base.Api.Models.Serialize.ActivityCategory;
using Member.Base.Api.Models.Serialize.ServiceCategory;
using Member.Base.Api.Models.Services;
using Member.Base.Api.Models.Serialize.MobileApplicationSection;
using Member.Base.Views.BottomToolbars;

namespace Member.Base.Pages.Services
{
	[Provides(typeof(ServicesPage))]
	public class ServicesPage : Member.Base.Pages.AsyncStarredListViewPage<Cells.ServiceCell>
	{
		public ServicesPage()
		{
		}

        public Api.Models.Serialize.ActivityCategory.Index ActivityCategory
        {
            get;
            set;
        }

		public override void UpdateView()
		{
			// Falls back to the localized title when no service category is current or it has no
			// NameInMemberApp.
			if (Resolver.Resolve<Api.ServiceCategories>().Current?.NameInMemberApp != null)
			{
				Title = Resolver.Resolve<Api.ServiceCategories>().Current.NameInMemberApp;
			}
			else
			{
				Title = this.Localization.ServicesPage.Title;
			}

			SearchBar.Placeholder = this.Localization.ServicesPage.SearchPlaceholder;

			base.UpdateView ();
		}

		protected override void SetupControls()
		{
			base.SetupControls ();

			// The toolbar targets the Classes section. Its change callback calls Reload, and the
			// reload rebuilds the request from the new current category.
			this.BottomToolbar = new ServiceCategoryAndLinkedClientsBottomToolbar(Api.Models.Serialize.MobileApplicationSection.Section.Classes)
			{
				OnServiceCategoryChanged = () => {
					Reload ();
				}
			};

			this.ToolbarLocationsButton = GetToolbarLocationsButton (false);
		}

		protected override void OnAppearing()
		{
			base.OnAppearing ();

			UpdateView ();
		}

		protected override Task OnItemTapped(object item)
		{
			new PushNavigationCommand<Pages.Services.ServicePage>(Navigation, (page) => {
				var service = item as Api.Models.Serialize.Service.Index;
				page.ModelId = service.Id;
			}).Execute(null);

			// Returns a completed task at once. The page push is not awaited.
			return Task.FromResult(false);
		}

		protected override void SetupListViewHeader()
		{
			ListView.Header = SearchBar;
		}

		protected override async Task LoadPageAsync()
		{
			var request = PrepareRequest();

			var response = await (new ServicesController()).IndexAsync(request);

			if(response.StatusCode != StatusCode.Success)
			{
				throw new GettingModelsRawFailedException(response.StatusCode);
			}

			ListView.ItemsSource = response.Services;
		}

		/// <summary>
		/// Virtual so derived pages can change the filters. A missing activity category or service
		/// category sends a null id, but Locations.Current is read without ?. and must be set
		/// before loading.
		/// </summary>
		protected virtual Member.Base.Api.Models.Services.Index.Request PrepareRequest()
		{
			var request = new Member.Base.Api.Models.Services.Index.Request()
			{
				UnifiedFilters = new Member.Base.Api.Models.Services.Index.Request.UnifiedFiltersHash()
				{
					Starred = ShowStarred,
					ActivityCategoryId = ActivityCategory?.Id,
					ServiceCategoryId = Resolver.Resolve<Api.ServiceCategories>().Current?.Id,
					Fulltext = SearchBar.Text,
					LocationId = Resolver.Resolve<Api.Locations>().Current.Id
				},
				UnifiedSorting = new Member.Base.Api.Models.Services.Index.Request.UnifiedSortingHash()
				{
					Name = true
				},
			};

			return request;
		}
	}
}
