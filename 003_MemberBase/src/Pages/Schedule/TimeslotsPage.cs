/*
 * Lists the bookable time slots for the week chosen in a period view, grouped by local day. Slots
 * are loaded for either a trainer activity or a service. For a service, overlapping or touching
 * slots in the response are merged into continuous ranges, and each range carries a trainer
 * activity built from the service and the current location. Changing the week, tapping Today or
 * switching the linked client calls UpdateView, which also sets the title from whichever source is
 * set. Tapping a slot opens the booking page for it.
 */
using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using App.Platform.Forms.Pages;
using Member.Base.Cells;
using Member.Base.Api.Models.Serialize.Service;
using Member.Base.Api.Models.Serialize.TrainerActivity;
using Member.Base.Commands;
using Member.Base.Api.Models.Serialize.TimeSlot;
using App.Platform.Ioc.SimpleAdvancedInjector;
using XLabs.Ioc;
using XLabs.Forms.Controls;
using Member.Base.Views;
using Member.Base.Api.Models.Serialize.Client;
using NodaTime;
using App.Platform.Utils;
using System.Linq;
using Member.Base.Api.Controllers.Schedule;
using Member.Base.Api;
using Member.Base.Headers;
using Member.Base.Views.Schedule;

namespace Member.Base.Pages.Schedule
{
    [Provides(typeof(TimeslotsPage))]
    public class TimeslotsPage : AsyncBaseListViewPage<TimeslotCell>
    {
        public TimeslotsPage()
        {
        }

		#region Controls

		public PeriodView PeriodView { get; set; }
		
		#endregion

		public Api.Models.Serialize.TrainerActivity.Index TrainerActivity { get; set; }
		public Api.Models.Serialize.Service.Show Service { get; set; }

		#region Setups

		protected override void SetupControls()
		{
			base.SetupControls();

			// PeriodView is created here and is later inserted at the top of the page content by
			// SetupLayout.
			PeriodView = new PeriodView();
			// Changing week, or going back to today's, reloads slots through UpdateView.
			PeriodView.CurrentWeekChanged += (view, date) => UpdateView();
			PeriodView.TodayClicked += view => UpdateView();

			ListView.GroupHeaderHeight = 25;
			ListView.HasUnevenRows = true;
			// Grouping is required because LoadPageAsync supplies day groups rather than a flat
			// list of slots.
			ListView.IsGroupingEnabled = true;
			ListView.GroupHeaderTemplate = new Xamarin.Forms.DataTemplate(typeof(TextHeader));

			BottomToolbar = new LinkedClientsBottomToolbar()
			{
				OnBookingClientChanged = SwitchScheduleToLinkedClient
			};
		}

		protected override Task OnItemTapped(object item)
		{
			// The tapped slot is handed to the booking page through the initializer before the
			// page is pushed. The method then returns an already completed task.
			new PushNavigationCommand<BookTimeslotPage>(Navigation, page => page.TimeSlot = item as Api.Models.Serialize.TimeSlot.Index).Execute(null);
			return Task.FromResult(false);
		}

		protected override void SetupLayout()
		{
			base.SetupLayout();
			(Content as Xamarin.Forms.StackLayout).Children.Insert(0, PeriodView);
		}
		#endregion

		/// <summary>
		/// The client argument isn't read; the reload takes the current linked client from
		/// LinkedClients in LoadPageAsync.
		/// </summary>
		protected void SwitchScheduleToLinkedClient(Api.Models.Serialize.Client.Index client)
		{
			UpdateView();
		}

		#region Page

		protected async override Task LoadPageAsync()
		{
			// The query covers exactly one week: from midnight at the start of CurrentWeek up to
			// midnight one week later, both converted to UTC instants.
			var since = PeriodView.CurrentWeek.AtMidnight().ToUtc().ToInstant();
			var till = PeriodView.CurrentWeek.PlusWeeks(1).AtMidnight().ToUtc().ToInstant();

			List<Api.Models.Serialize.TimeSlot.Index> timeSlots = null;

			// TrainerActivity takes precedence over Service when both are set.
			if (TrainerActivity != null)
			{
				var request = new Api.Models.Appointments.TimeSlots.Request() {
					TrainerActivityId = TrainerActivity.Id,
					Since = since,
					Till = till,
					ClientId = Resolver.Resolve<LinkedClients>().Current?.Id
				};

				var result = await new AppointmentsController().TimeSlotsAsync(request);
				timeSlots = result.TimeSlots;
			}
			else if (Service != null)
			{
				//Need to add Trainer Activity object which will not come from the response, to be able to book.
				var request = new Api.Models.Appointments.TimeSlots.Request()
				{
					ServiceId = Service.Id,
					LocationId = Resolver.Resolve<Locations>().Current.Id,
					Since = since,
					Till = till,
					ClientId = Resolver.Resolve<LinkedClients>().Current?.Id
				};

				var result = await new AppointmentsController().TimeSlotsAsync(request);

				var timeSlotsFetched = result.TimeSlots;

				// Sorting by start time is what lets the loop below merge slots in a single pass.
				var availableTimeSlots = timeSlotsFetched
					.OrderBy(x => x.Since);
				
				timeSlots = new List<Api.Models.Serialize.TimeSlot.Index>();
				Api.Models.Serialize.TimeSlot.Index currentTimeSlot = null;

				foreach(var availableTimeSlot in availableTimeSlots)
				{
					// A new range starts only when there is a gap, and touching slots join. For
					// example, 09:00-10:00, 09:30-11:00 and 11:00-12:00 become 09:00-12:00, while
					// a following 13:00-14:00 starts a new range.
					if (currentTimeSlot == null || currentTimeSlot.Till < availableTimeSlot.Since)
					{
						// Each range is a new object, so extending its Till later leaves the
						// fetched slots unchanged.
						var model = new Api.Models.Serialize.TimeSlot.Index()
						{
							Since = availableTimeSlot.Since,
							Till = availableTimeSlot.Till,
							TrainerActivity = new Api.Models.Serialize.TrainerActivity.Index()
							{
								Service = new Api.Models.Serialize.Service.Index()
								{
									Id = Service.Id,
									ServiceTitle = Service.ServiceTitle,
									DurationInHours = Service.DurationInHours,
									DurationInMinutes = Service.DurationInMinutes
								},
								Location = Resolver.Resolve<Locations>().Current
							}
						};

						currentTimeSlot = model;
						timeSlots.Add(currentTimeSlot);
					}
					else if (availableTimeSlot.Till > currentTimeSlot.Till)
					{
						currentTimeSlot.Till = availableTimeSlot.Till;
					}
				}
			}

			ListView.ItemsSource = timeSlots
				.OrderBy(x => $"{x.Since}.{x.Till}") //order it by date and HACKED by text
				.GroupBy(x => x.Since.ToLocal().Date)
				.Select(grouping => new Headers.GroupingCollections.Day<Api.Models.Serialize.TimeSlot.Index>(grouping.Key, grouping));
		}
		#endregion

		public override void UpdateView()
		{
			base.UpdateView();
			if(TrainerActivity != null)
			{
				Title = TrainerActivity.Service.ServiceTitle;
			}
			else if(Service != null)
			{
				Title = Service.ServiceTitle;
			}
		}
    }
}
