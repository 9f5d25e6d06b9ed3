using Member.Base.Api;
using Member.Base.Api.Controllers.Users;
using App.Platform.Api;
using App.Platform.Ioc.SimpleAdvancedInjector;
using Member.Base.Api.Controllers.Services;
using Member.Base.Api.Models.Serialize.Trainer;
using Member.Base.Commands;
using Member.Base.Pages.ServicePackage;
using Member.Base.Views.BottomToolbars;
using Xamarin.Forms;
using XLabs.Ioc;
using System.Threading.Tasks;
using System;
using System.Linq;
using Member.Base.Cells;
using Member.Base.Api.Models.Trainers.Index;

namespace Member.Base.Pages.Trainers
{
    /// <summary>
    /// Searchable trainer picker limited to the current location, enabled trainers and, if set, the
    /// current service category. Results are sorted by name. Tapping a trainer passes it to
    /// Callback and pops the page.
    /// </summary>
    [Provides(typeof(TrainerFilterPage))]
    public class TrainerFilterPage : AsyncBaseListViewPage<TrainerFilterCell>
    {
        public TrainerFilterPage()
        {
        }

        /// <summary>
        /// Receives the tapped trainer; ServicePackagesPage uses it to store its trainer filter.
        /// </summary>
        public Action<Index> Callback { get; set; }

        public override void UpdateView()
        {
            Title = Resolver.Resolve<ServiceCategories>().Current?.NameInMemberApp ?? Localization.TrainersPage.Title;
            SearchBar.Placeholder = Localization.TrainersPage.SearchPlaceholder;

            base.UpdateView();
        }

        protected override void SetupControls()
        {
            base.SetupControls();

            ToolbarLocationsButton = GetToolbarLocationsButton(true);
        }

        protected override Task OnItemTapped(object item)
        {
            // The callback runs before the pop, so the caller's state is already set when it
            // reappears. PopAsync is not awaited.
            Callback?.Invoke(item as Index);
            Navigation.PopAsync();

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
            if (response.StatusCode != StatusCode.Success) throw new Exception();

            // Sorting happens on the client, so the list is alphabetical by name whatever order
            // the server returns.
            ListView.ItemsSource = response.Trainers.OrderBy(x => x.Name).ToList();
        }

        protected virtual Api.Models.Trainers.Index.Request PrepareRequest()
        {
            return new Api.Models.Trainers.Index.Request
            {
                UnifiedFilters = new Api.Models.Trainers.Index.Request.UnifiedFiltersHash
                {
                    Fulltext = SearchBar.Text,
                    LocationIds = Resolver.Resolve<Locations>().Current.Id,
                    Disabled = false,
                    ServiceCategoryId = Resolver.Resolve<ServiceCategories>().Current?.Id
                }
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The title is refreshed on every appearance, so a category change made elsewhere is
            // picked up.
            UpdateView();
        }
    }
}
