/*
 * Lets the member pick a start time inside a trainer activity's free time slot and then book it.
 * SetupControls creates the controls and reads the club's booking minute interval, SetupLayout
 * arranges them, and UpdateView fills in texts and the picker's bounds from the slot's Since and
 * Till. The picker is bound to this page's Time property, whose setter recomputes the end-time
 * label from the service duration. Booking either sends a create-appointment request, when the
 * slot has a trainer, or opens trainer selection with a slot cut down to the chosen times.
 * TimeSlot must be set before UpdateView, OnAppearing or any Time change, since each of them reads
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using XLabs.Ioc;
using Member.Base.Commands;
using Member.Base.Pages.Trainers;
using Member.Base.Api.Models.Serialize.TimeSlot;
using Member.Base.Api.Controllers.Schedule;
using Member.Base.Api.Models.Appointments.Create;
using Member.Base.Api;
using Member.Base.Api.Models.Serialize.Error;
using NodaTime;
using App.Platform.Ioc.SimpleAdvancedInjector;
using Member.Base.Pages;
using App.Platform.Utils;
using App.Platform.Forms.Controls;

namespace Member.Base.Pages.Schedule
{
	[Provides(typeof(BookTimeslotPage))]
	public class BookTimeslotPage  : ContentPage
	{
		/// <summary>
		/// Step for the picker and for the booking check; it stays 5 unless club settings supply
		/// another value.
		/// </summary>
		protected int MinuteInterval { get; set; } = 5;
		/// <summary>
		/// Backing field for Time; it starts at midnight.
		/// </summary>
		protected 	TimeSpan time = new TimeSpan(0, 0, 0);

		public BookTimeslotPage() : base()
		{

		}

		/// <summary>
		/// The slot being booked; the view update, OnAppearing, the Time setter and booking all
		/// read through it.
		/// </summary>
		public Member.Base.Api.Models.Serialize.TimeSlot.Index TimeSlot { get; set; }
		
		public Label DayLabel { get; set; }
		public Label FromTillLabel { get; set; }

		public Label StartLabel { get; set; }
		public Label EndLabel { get; set; }

		public Label EndTimeLabel { get; set; }

		public EmbeddedTimePicker EmbeddedFrom { get; set; }

		public LoadingStackLayout ButtonsLayout { get; set; }

		public Button BookButton { get; set; }

		public Button CancelButton { get; set; }
		
		protected override void SetupControls ()
		{
			base.SetupControls ();

			DayLabel = new Label()
			{
				ClassId = "Day"

			};

			FromTillLabel = new Label()
			{
				ClassId = "FromTill"
			};

			StartLabel = new Label()
			{
				ClassId = "Start"
			};
			EndLabel = new Label()
			{
				ClassId = "End"
			};
			EndTimeLabel = new Label()
			{
				ClassId = "EndTime"
			};

			// The club interval replaces the default of 5 only when club settings exist, converted
			// to int.
			if(Resolver.Resolve<Api.Session>().CurrentClubSettings != null)
			{
				MinuteInterval = (int)Resolver.Resolve<Api.Session>().CurrentClubSettings.BookingMinutesInterval;
			}

			EmbeddedFrom = new EmbeddedTimePicker()
			{	
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Center,
				MinuteInterval = MinuteInterval
			};
			// The binding source is this page, so the picker's Time is tied to the page's Time
			// property below.
			EmbeddedFrom.SetBinding(EmbeddedTimePicker.TimeProperty, "Time");
			EmbeddedFrom.BindingContext = this;
			
			BookButton = new Button()
			{
				ClassId = "Book",
				Command = new Xamarin.Forms.Command(BookButtonCommand)
			};

			CancelButton = new Button()
			{
				Text = Localization.BookTimeslotPage.CancelButton,
				ClassId = "Cancel",
				Command = new Xamarin.Forms.Command(CancelCommand)
			};
		}

		public TimeSpan Time
		{
			get
			{
				return time;
			}
			// The end time is the start plus the service duration. For example, 9:50 with a 1 h 15
			// min service gives "11:05". Hours are not padded, and a sum past midnight shows only
			// the hours beyond 24, so 23:30 plus 1 h shows "0:30".
			set
			{
				time = value;
			
				TimeSpan endTime = value.Add(new TimeSpan((int)TimeSlot.TrainerActivity.Service.DurationInHours,
					(int)TimeSlot.TrainerActivity.Service.DurationInMinutes,
					0));

				EndTimeLabel.Text = endTime.Hours + ":" + endTime.Minutes.ToString("00");
			}
		}

		protected override void SetupLayout ()
		{
			base.SetupLayout ();

			// The buttons sit in a LoadingStackLayout because the direct booking runs through its
			// WaitForTask.
			ButtonsLayout = new LoadingStackLayout()
			{
				ClassId = "Buttons",
				Children =
					{
						CancelButton,
						BookButton
					}
			};

			Content = new StackLayout
			{
				Children =
					{
						new StackLayout
						{
							ClassId = "DayHeader",
							Children =
							{
								DayLabel
							}
						},
						new StackLayout()
						{
							Children =
							{
								FromTillLabel,
								new StackLayout()
								{
									ClassId = "Start",
									Children =
									{
										StartLabel
									}
								},
								EmbeddedFrom,
								new StackLayout()
								{
									ClassId = "End",
									Children =
									{
										EndLabel,
										EndTimeLabel
									}
								},
								ButtonsLayout
							}
						}
					}

			};
		}

		/// <summary>
		/// A null trainer means no trainer is fixed yet, so the button offers to find trainers
		/// instead of naming one.
		/// </summary>
		public override void UpdateView ()
		{
			base.UpdateView ();

			Member.Base.Api.Models.Serialize.Trainer.Index trainer = TimeSlot.TrainerActivity.Trainer;
		
			BookButton.Text = trainer != null ? string.Format(Localization.BookTimeslotPage.BookButton, trainer.Initials) : Localization.BookTimeslotPage.BookButtonFindTrainers;
			// Seconds are dropped, and the picker is limited to the slot in local time. For
			// example, a 09:00–12:00 slot allows 09:00 through 12:00.
			EmbeddedFrom.Time = new TimeSpan(TimeSlot.Since.ToLocal().Hour, TimeSlot.Since.ToLocal().Minute, 0);
			EmbeddedFrom.MinimumTime = new TimeSpan(TimeSlot.Since.ToLocal().Hour, TimeSlot.Since.ToLocal().Minute, 0);
			EmbeddedFrom.MaximumTime = new TimeSpan(TimeSlot.Till.ToLocal().Hour, TimeSlot.Till.ToLocal().Minute, 0);

			DayLabel.Text = TimeSlot.Since.ToLocal().Date.ToString(Localization.SchedulePage.HeaderFormat, null);
			FromTillLabel.Text = TimeSlot.Since.ToLocal().ToString("HH:mm", null) + " - " + TimeSlot.Till.ToLocal().ToString("HH:mm", null);
			
			StartLabel.Text = "Starts: ";
			EndLabel.Text = "Ends: ";

			// On Android the time range is moved into the day header, and its own label is hidden.
			if(Device.OS == TargetPlatform.Android)
			{
				FromTillLabel.IsVisible = false;

				DayLabel.Text += "   " + FromTillLabel.Text;
			}

			Title = TimeSlot.TrainerActivity.Service.ServiceTitle;
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			// The picker is reset to the slot start every time the page appears, so an earlier
			// choice is lost.
			EmbeddedFrom.Time = new TimeSpan(TimeSlot.Since.ToLocal().Hour, TimeSlot.Since.ToLocal().Minute, 0);
		}

		/// <summary>
		/// Combines the slot's local start date with the picked hour and minute, then converts the
		/// result to a UTC instant. The request is for a single appointment for the current linked
		/// client on this trainer activity.
		/// </summary>
		protected Member.Base.Api.Models.Appointments.Create.Request PrepareRequest()
		{
			LocalTime localInstance = new LocalTime(EmbeddedFrom.Time.Hours, EmbeddedFrom.Time.Minutes);
			NodaTime.Instant instanceStartAtUtc = TimeSlot.Since.ToLocal().Date.At(localInstance).ToUtc().ToInstant();

			Member.Base.Api.Models.Appointments.Create.Request request = new Member.Base.Api.Models.Appointments.Create.Request {
				Appointment = new Member.Base.Api.Models.Appointments.Create.Request.AppointmentHash
				{
					ClientIds = new List<long>{Resolver.Resolve<Api.LinkedClients>().Current.Id},
					TrainerActivityId = TimeSlot.TrainerActivity.Id,
					ReccurrenceAttributes = new Member.Base.Api.Models.Appointments.Create.Request.AppointmentHash.ReccurrenceAttributesHash {
						Template = Member.Base.Api.Models.Appointments.Create.Request.AppointmentHash.ReccurrenceAttributesHash.TemplateEnum.Single,
						StartsAt = instanceStartAtUtc
					}
				}
			};

			return request;
		}

		protected async void BookButtonCommand ()
		{
			EmbeddedFrom.AndroidForceTimeUpdate();

			// The minutes must fall on the interval counted from the hour. With an interval of 15,
			// 10:45 passes and 10:50 is rejected.
			if(EmbeddedFrom.Time.Minutes % MinuteInterval != 0)
			{
				await DisplayAlert("Error", string.Format("Please try again.You must book in {0} minute intervals from the hour", MinuteInterval), "OK");
				return;
			}

			// With a fixed trainer the booking is sent now. Without one, the member chooses a
			// trainer for the narrowed slot.
			if(TimeSlot.TrainerActivity.Trainer != null)
			{
				 await ButtonsLayout.WaitForTask(BookTimeslot());
			}
			else
			{
				LocalTime bookTime 		= new LocalTime(EmbeddedFrom.Time.Hours, EmbeddedFrom.Time.Minutes);
				// End time is start plus service duration, on the next date when it passes midnight.
				LocalDateTime endTime 		= TimeSlot.Since.ToLocal().Date.At(bookTime).PlusHours(TimeSlot.TrainerActivity.Service.DurationInHours).PlusMinutes(TimeSlot.TrainerActivity.Service.DurationInMinutes);

				// The trainers page gets a new slot running exactly from the chosen start to the
				// computed end, in UTC, with the same trainer activity.
				new PushNavigationCommand<BookingTrainersPage>(Navigation,
					page => {
						page.TimeSlot = new Member.Base.Api.Models.Serialize.TimeSlot.Index {
							Since = TimeSlot.Since.ToLocal().Date.At(bookTime).ToUtc().ToInstant(),
							Till = endTime.ToUtc().ToInstant(),
							TrainerActivity = TimeSlot.TrainerActivity
						};
					}).Execute(null);
			}
		}

		protected async Task BookTimeslot()
		{
			Member.Base.Api.Models.Appointments.Create.Request request = PrepareRequest();

			Member.Base.Api.Models.Appointments.Create.Response response = await new AppointmentsController().CreateAsync(request);
		
				// On failure, only the first returned error is shown.
				if (response.StatusCode != App.Platform.Api.StatusCode.OK)
				{
					Member.Base.Api.Models.Serialize.Error.Index error = response.Appointment.Errors.FirstOrDefault();

					if (error == null)
					{
						await DisplayAlert(Localization.BookTimeslotPage.FailedBookingAlert.Title, Localization.BookTimeslotPage.FailedBookingAlert.Text,
							Localization.BookTimeslotPage.FailedBookingAlert.ConfirmButton);
					}
					else
					{
						string errorText = Localization.BookTimeslotPage.FailedBookingAlert.Text;

						try
						{
							// The localized text is looked up by the error's On and Type. Any
							// lookup exception leaves the generic failure text in place.
							errorText = Localization.BookTimeslotPage.Errors [error.On] [error.Type];
						}
						catch {}

						await DisplayAlert(Localization.BookTimeslotPage.FailedBookingAlert.Title, errorText,
							Localization.BookTimeslotPage.FailedBookingAlert.ConfirmButton);

						// A credits shortage also leads to the trainers page after the alert.
						if(error.Type == Member.Base.Api.Models.Serialize.Error.Index.TypeEnum.NotEnoughCredits)
						{
							new DetailNavigationCommand<TrainersPage>().Execute(null);
						}
					}
				}
				else
				{
					// On success the order is: show the alert, record the booking for RateMe, then
					// open MySchedulePage.
					await DisplayAlert(Localization.BookTimeslotPage.SuccessfullBookingAlert);
								await Resolver.Resolve<RateMe>().EventSuccessfullBooking();
					new DetailNavigationCommand<MySchedulePage>().Execute(null);
				}
		}

		protected void CancelCommand()
		{
			// PopAsync is not awaited.
			Navigation.PopAsync();
		}
	}
}
