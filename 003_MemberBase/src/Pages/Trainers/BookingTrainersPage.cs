/*
 * Lists the trainers who have open time slots for one service, location and time window, and opens
 * a booking page for the trainer the user taps. LoadPageAsync fetches the slots for the service
 * and location in TimeSlot, for the current linked client. It keeps the slots in TimeSlots and
 * binds one list entry per distinct trainer Id. OnItemTapped reads TimeSlots, so TimeSlot must be
 * set before the page loads, and the load must finish before an item is tapped.
 */
using App.Platform.Forms.Pages;
using App.Platform.Ioc.SimpleAdvancedInjector;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using XLabs.Ioc;
using XLabs.Platform.Device;
using Member.Base.Api.Controllers.Schedule;
using Member.Base.Api;
using Member.Base.Commands;
using Member.Base.Api.Models.Appointments.TimeSlots;
using Member.Base.Api.Models.Serialize;
using Member.Base.Cells;
using Member.Base.Views;
using Member.Base.Views.BottomToolbars;
using TimeSlot = Member.Base.Api.Models.Serialize.TimeSlot;
using Trainer = Member.Base.Api.Models.Serialize.Trainer;

namespace Member.Base.Pages.Trainers
{
    [Provides(typeof(BookingTrainersPage))]
    public class BookingTrainersPage : AsyncBaseListViewPage<TrainerCell>
    {
        public TimeSlot.Index TimeSlot { get; set; }
        public List<TimeSlot.Index> TimeSlots { get; set; }
        
        public BookingTrainersPage() : base()
        {}

        public override void UpdateView()
        {
            SearchBar.Placeholder = Localization.TrainersPage.SearchPlaceholder;
            base.UpdateView();
        }

        protected override void SetupControls()
        {
            base.SetupControls();
            this.BottomToolbar = new LinkedClientsBottomToolbar();
            
            this.ToolbarLocationsButton = GetToolbarLocationsButton(true);
        }
		
        /// <summary>
        /// Picks the tapped trainer's first slot that has the same service and passes its
        /// TrainerActivity along with TimeSlot. First throws InvalidOperationException if no slot
        /// matches.
        /// </summary>
        protected override Task OnItemTapped(object item)
        {
            new PushNavigationCommand<BookingTrainerPage>(Navigation, page =>
            {
                page.ModelId = (item as Trainer.Index).Id;
                page.TimeSlot = TimeSlot;
                page.TimeSlot.TrainerActivity = TimeSlots.Where(x => x.TrainerActivity.Trainer.Id == (item as Trainer.Index).Id && x.TrainerActivity.Service.Id == TimeSlot.TrainerActivity.Service.Id).First().TrainerActivity;
            }).Execute(null);
            // Navigation runs through the command and is not awaited, so the returned task is
            // already complete.
            return Task.FromResult(false);
        }

        protected override void SetupListViewHeader()
        {
            this.ListView.Header = SearchBar;
        }

        protected override async Task LoadPageAsync()
        {
            var response = await new AppointmentsController().TimeSlotsAsync(new Member.Base.Api.Models.Appointments.TimeSlots.Request
            {
                ServiceId = TimeSlot.TrainerActivity.Service.Id,
                LocationId = TimeSlot.TrainerActivity.Location.Id,
                ClientId   = Resolver.Resolve<Api.LinkedClients>().Current?.Id,
                Since      = TimeSlot.Since,
                Till       = TimeSlot.Till
            });

            TimeSlots = response.TimeSlots;
            // Keeps the first trainer object for each Id, in slot order. For example, slots for
            // trainers 7, 7 and 9 give two entries, and trainer 7 comes from the first slot.
            this.ListView.ItemsSource = 
                from x in this.TimeSlots.Select(x => x.TrainerActivity.Trainer)
                group x by x.Id into g
                select g.First();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Sets the search placeholder again each time the page appears.
            UpdateView();
        }
    }
}
