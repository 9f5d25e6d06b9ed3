/*
 * Lists the activities of one trainer as a searchable, starrable list. The base page calls the
 * Setup steps, then LoadPageAsync fetches activities for the assigned Trainer, filtered by the
 * current location and service category, and binds them to the ListView. Tapping a row opens the
 * timeslots page for that activity. UpdateView puts the trainer's first name in the title.
 */
using Member.Base.Api;
using Member.Base.Api.Models.Serialize;
using Member.Base.Api.Models.TrainerActivities.Index;
using Member.Base.Commands;
using Member.Base.Cells;
using Member.Base.Pages.Schedule;
using Member.Base.Views;
using System;
using System.Threading.Tasks;
using App.Platform.Ioc;
using XLabs.Ioc;
using Xamarin.Forms;
using App.Platform.Api;
using App.Platform.Ioc.SimpleAdvancedInjector;

namespace Member.Base.Pages.Services
{ 
    [Provides(typeof(TrainerActivitiesPage))]
    public class TrainerActivitiesPage : AsyncStarredListViewPage<TrainerActivityCell>
    {
        public TrainerActivitiesPage()
        {
        }

        /// <summary>
        /// Set this before the page loads, because LoadPageAsync reads Trainer.Id to build the
        /// filter.
        /// </summary>
        public Api.Models.Serialize.Trainer.Show Trainer { get; set; }

        protected override void SetupUI()
        {
            base.SetupUI();

            Title = Localization.TrainerActivitiesPage.Title;
            SearchBar.Placeholder = Localization.TrainerActivitiesPage.SearchPlaceholder;
        }

        protected override void SetupControls()
        {
            base.SetupControls();
            // The true argument is passed through to the shared helper that builds the toolbar
            // locations button.
            ToolbarLocationsButton = GetToolbarLocationsButton(true);
        }

        protected override void SetupLayout()
        {
            // The base layout must leave Content as a StackLayout so that the linked-clients
            // toolbar can be appended below the list.
            base.SetupLayout();

            (Content as StackLayout).Children.Add(new LinkedClientsBottomToolbar
            {
                OnBookingClientChanged = SwitchScheduleToLinkedClient
            });
        }

        protected void SwitchScheduleToLinkedClient(Api.Models.Serialize.Client.Index client)
        {
        }

        protected override Task OnItemTapped(object item)
        {
            // The callback gives the new TimeslotsPage the tapped activity, so the timeslots it
            // shows belong to that activity.
            new PushNavigationCommand<TimeslotsPage>(Navigation, (page) =>
            {
                page.TrainerActivity = item as Api.Models.Serialize.TrainerActivity.Index;    
            }).Execute(null);
            // Navigation is started without being awaited, and a task that is already complete is
            // returned.
            return Task.FromResult(false);
        }
        
        protected override void SetupListViewHeader()
        {
            // Replaces the base header with the search bar, so the search bar scrolls with the
            // list rows.
            ListView.Header = SearchBar;
        }
        
        protected async override Task LoadPageAsync()
        {
            // Single and Starred are sent along with the id filters, and Starred follows the
            // page's ShowStarred toggle.
            var req = new Request
            {
                UnifiedFilters = new Request.UnifiedFiltersHash
                {
                    TrainerId = Trainer.Id,
                    LocationId = Resolver.Resolve<Locations>().Current.Id,
                    ServiceCategoryId = Resolver.Resolve<ServiceCategories>().Current?.Id,
                    Single = true,
                    Starred = ShowStarred
                }
            };

            var response = await new Api.Controllers.Services.TrainerActivitiesController().IndexAsync(req);

            // Display Error
            if (response.StatusCode != StatusCode.OK)
            {
                // Any status other than OK ends the load here, so ItemsSource keeps its earlier
                // contents.
                throw new Exception();
            }

            // Refresh ListView Contents
            ListView.ItemsSource = response.TrainerActivities;
        }
        
        public override void UpdateView()
        {
            base.UpdateView();

            if (Trainer != null)
            {
                // Replaces the generic title that SetupUI set, but only when a trainer has been
                // assigned.
                Title = String.Format(Localization.TrainerActivitiesPage.PersonalTitle, Trainer.FirstName);
            }
        }
    }
}
