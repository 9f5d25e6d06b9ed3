/*
 * Schedule for the current linked client. The request clears the service-category and individual
 * filters, sets ClientId from LinkedClients.Current, and also drops the location filter while
 * ShowAllLocations is true. A bottom toolbar switches the linked client. A toolbar button opens
 * LocationsPage after turning ShowAllLocations off, so the base request's location filter is then
 * kept. After a booking change, UpdateScheduleOccurrence edits the cached response instead of
 * fetching again.
 */
using System;
using App.Platform.Forms.Controls;
using Member.Base;
using Member.Base.Api.Models.Occurrences.Index;
using Member.Base.Api.Models.Serialize.Occurrence;
using App.Platform.Ioc.SimpleAdvancedInjector;
using XLabs.Ioc;
using Member.Base.Api.Models.Serialize.ServiceCategory;
using Member.Base.Api;
using System.Linq;
using System.Collections.Generic;
using Member.Base.Commands;
using Member.Base.Pages.Trainers;
using Xamarin.Forms;
using Member.Base.Api.Models.Serialize.Client;
using Member.Base.Views;

namespace Member.Base.Pages.Schedule
{
    [Provides(typeof(MySchedulePage))]
    public class MySchedulePage : BaseSchedulePage
    {
        /// <summary>
        /// Starts true and is only ever set to false here, by the locations button.
        /// </summary>
        protected bool ShowAllLocations = true;

        public MySchedulePage()
        {
        }

        protected override void SetupControls()
        {
            base.SetupControls();
            // Created after base.SetupControls, so it replaces any button the base assigned.
            ToolbarLocationsButton = new Button
            {
                ClassId = "ToolbarLocationsButton",
                Command = new Command(() =>
                {
                    ShowAllLocations = false;
                    new PushNavigationCommand<LocationsPage>(Navigation, null).Execute(null);
                })
            };
        }

        protected override View SetupBottomBar()
        {
            return new LinkedClientsBottomToolbar(null, null)
            {
                OnBookingClientChanged = SwitchScheduleToLinkedClient
            };
        }

        public override void UpdateView()
        {
            Title = Resolver.Resolve<ServiceCategories>().Current?.NameInMemberApp ?? Localization.SchedulePage.MyScheduleTitle;
            base.UpdateView();
            if (ToolbarLocationsButton != null)
            {
                if (ShowAllLocations)
                {
                    // When the flag is false, the text is left as it is.
                    ToolbarLocationsButton.Text = "ALL";
                }
            }
        }

        async protected override System.Threading.Tasks.Task<Base.Api.Models.Occurrences.Index.Request> PrepareRequestMessageAsync()
        {
            Request filters = await base.PrepareRequestMessageAsync();
            filters.UnifiedFilters.ServiceCategoryId = null;
            // LinkedClients.Current must be set, or this throws.
            filters.UnifiedFilters.ClientId = Resolver.Resolve<LinkedClients>().Current.Id;
            filters.UnifiedFilters.Individual = null;
            if (ShowAllLocations)
            {
                filters.UnifiedFilters.LocationId = null;
            }
            return filters;
        }

        async protected override System.Threading.Tasks.Task UpdateScheduleOccurrence(Base.Api.Models.Serialize.Occurrence.Index occurrence, bool cancelled)
        {
            // The occurrencesTask result is edited in place, so later reads of that task see the
            // change.
            Response response = await occurrencesTask;
            // The changed occurrence is removed by Id first, so it never appears twice.
            var occurrences = response.Occurrences.Where(o => o.Id != occurrence.Id).ToList();
            if (!cancelled)
            {
                // Example: after a booking is left, neither IsJoined nor IsWaiting is set, so
                // occurrence 7 simply drops out. A joined or waiting occurrence is re-added at the
                // end, not at its old position.
                if (occurrence.IsJoined)
                {
                    occurrences = occurrences.Concat(new List<Base.Api.Models.Serialize.Occurrence.Index> { occurrence }).ToList();
                }
                else if (occurrence.IsWaiting)
                {
                    occurrences = occurrences.Concat(new List<Base.Api.Models.Serialize.Occurrence.Index> { occurrence }).ToList();
                }
            }
            response.Occurrences = occurrences;
            // Redraws the list from the edited response.
            await UpdateTableViewFromTaskResult();
        }
    }
}
