/*
 * Lists trainers for the current location and service category, sorted by name, and opens a
 * trainer's detail page on tap. LoadPageAsync builds a request from the search text and the
 * resolved current location and category, then fills the list from the response. The search bar
 * sits in the list header, and changing the service category in the bottom toolbar reloads the
 * page.
 */
namespace Member.Base.Pages.Trainers
{
    using System.Threading.Tasks;
    using Member.Base.Api.Controllers.Users;
    using Member.Base.Api;
    using Member.Base.Api.Models.Serialize;
    using Member.Base.Api.Models.Trainers.Index;
    using XLabs.Ioc;
    using System.Linq;
    using Member.Base.Views.BottomToolbars;
    using Member.Base.Commands;
    using Member.Base.Cells;
    using App.Platform.Ioc.SimpleAdvancedInjector;
    using App.Platform.Api;
using MobileApplicationSection = Member.Base.Api.Models.Serialize.MobileApplicationSection;
using Trainer = Member.Base.Api.Models.Serialize.Trainer;

    [Provides(typeof(TrainersPage))]
    public class TrainersPage : AsyncBaseListViewPage<TrainerCell>
    {
        public TrainersPage()
        {
        }

        public override void UpdateView()
        {
            // When no service category is current, the ?. operator yields null and the localized
            // default title is used.
            Title = Resolver.Resolve<ServiceCategories>().Current?.NameInMemberApp ?? Localization.TrainersPage.Title;
            SearchBar.Placeholder = Localization.TrainersPage.SearchPlaceholder;
            base.UpdateView();
        }

        protected override void SetupControls()
        {
            // The base call runs first so that SearchBar and ListView exist. BottomToolbar and the
            // locations button must be set here, before SetupLayout and SetupToolbar read them.
            base.SetupControls();

            BottomToolbar = new ServiceCategoryAndLinkedClientsBottomToolbar(MobileApplicationSection.Section.Trainers)
            {
                OnServiceCategoryChanged = () => Reload()
            };

            ToolbarLocationsButton = GetToolbarLocationsButton(false);
        }

        protected override Task OnItemTapped(object item)
        {
            new PushNavigationCommand<TrainerPage>(Navigation, page =>
            {
                page.ModelId = (item as Trainer.Index).Id;
            }).Execute(null);

            // Returning a completed task clears the double-tap guard as soon as the push has
            // started.
            return Task.FromResult(false);
        }

        protected override void SetupListViewHeader()
        {
            ListView.Header = SearchBar;
        }

        protected override async Task LoadPageAsync()
        {
            var request = PrepareRequest();
            var response = await new TrainersController().IndexAsync(request);

            if (response.StatusCode != StatusCode.Ok)
            {
                // A non-Ok status ends the load task with an exception rather than leaving an
                // empty list.
                throw new System.Exception();
            }

            ListView.ItemsSource = response.Trainers.OrderBy(x => x.Name).ToList();
        }

        /// <summary>
        /// Prepares the request.
        /// </summary>
        /// <returns>The prepared <c>Request</c>.</returns>
        protected virtual Request PrepareRequest()
        {
            var request = new Request();

            request.UnifiedFilters = new Request.UnifiedFiltersHash
            {
                Fulltext = SearchBar.Text,
                TrainerActivityLocationIds = Resolver.Resolve<Locations>().Current.Id,
                ServiceCategoryId = Resolver.Resolve<ServiceCategories>().Current?.Id,
                Disabled = false,
            };

            return request;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // This runs after base.OnAppearing, so the tracked page name uses the title from
            // before this refresh.
            UpdateView();
        }
    }
}
