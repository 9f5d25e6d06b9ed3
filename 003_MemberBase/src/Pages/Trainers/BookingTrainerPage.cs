/*
 * Shows a trainer's profile next to a chosen time slot and lets the member book that slot as a
 * single appointment. SetupControls builds the controls and SetupLayout arranges them.
 * LoadPageAsync then fetches the trainer by ModelId into Model, and OnPageLoaded copies its fields
 * into the labels and image bindings. The caller must set TimeSlot beforehand, because the Book
 * button text and the booking request both read its trainer activity. Booking sends the request
 * and shows a localized error or a success alert; on success it also moves to the schedule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using App.Platform;
using App.Platform.Forms.Controls;
using App.Platform.Ioc;
using App.Platform.Ioc.SimpleAdvancedInjector;
using Member.Base.Api.Models.Appointments.Create;
using Member.Base.Api.Models.Serialize.TimeSlot;
using Member.Base.Api.Models.Serialize.Trainer;
using Member.Base.Commands;
using Member.Base.Pages.Schedule;
using Member.Base.Views;
using Xamarin.Forms;

namespace Member.Base.Pages.Trainers
{
[Provides(typeof(BookingTrainerPage))]
public class BookingTrainerPage : AsyncContentPage
{

	public BookingTrainerPage()
	: base()
	{

	}

	public PickImageControl<Image> CoverImage { get; set; }
	public PickImageControl<CircleImage> ProfileImage { get; set; }

	public LoadingStackLayout ButtonsLayout { get; set; }
	public Button BookButton { get; set; }
	public Button CancelButton { get; set; }
	public StackLayout ProfileImageBorder { get; set; }
	public Label NameLabel { get; set; }
	public Label BiographyTitleLabel { get; set; }
	public Label BiographyLabel { get; set; }
	public Label QualificationsTitleLabel { get; set; }
	public Label QualificationsLabel { get; set; }
	public Button ServicePackagesButton { get; set; }

	/// <summary>
	/// Trainer id that LoadPageAsync fetches, so it must be set before the page loads.
	/// </summary>
	public long ModelId { get; set; }
	public Show Model { get; set; }

	/// <summary>
	/// Slot being booked; UpdateView and PrepareRequest dereference it, so it must be non-null by
	/// then.
	/// </summary>
	public Api.Models.Serialize.TimeSlot.Index TimeSlot { get; set; }

	protected override void SetupControls()
	{
		base.SetupControls();

		// Disabled so the picker only displays the image; the CoverPhoto binding takes effect once
		// OnPageLoaded sets BindingContext to the loaded trainer.
		CoverImage =
			new PickImageControl<Image>(this, x => Constraint.RelativeToParent(parent => parent.Width - x - 5), x => Constraint.RelativeToParent(parent => parent.Height - x - 5))
				{Placeholder = "Images/TrainerCoverImagePlaceholder.png", Enabled = false};
		CoverImage.SetBinding<Show>(PickImageControl<Image>.AttachmentProperty, m => m.CoverPhoto);
		ProfileImage =
			new PickImageControl<CircleImage>(this, x => Constraint.RelativeToParent(parent => 0.5 * (parent.Width - x)), x => Constraint.RelativeToParent(parent => parent.Height - x))
				{Placeholder = "Images/TrainerProfileImagePlaceholder.png", Enabled = false};
		ProfileImage.SetBinding<Show>(PickImageControl<CircleImage>.AttachmentProperty, m => m.Image);
		ProfileImageBorder = new StackLayout{ClassId = "ProfileImageBorder"};
		this.NameLabel = new Label{ClassId = "Name"};
		this.BiographyTitleLabel = new Label{ClassId = "Title", Text = this.Localization.TrainerPage.BiographyTitle};
		this.BiographyLabel = new Label{ClassId = "Section"};
		this.QualificationsTitleLabel = new Label{ClassId = "Title", Text = this.Localization.TrainerPage.QualificationsTitle};
		this.QualificationsLabel= new Label{ClassId = "Section"};
		// The lambda assigns Model to the pushed page's Trainer, so it passes whatever Model holds
		// when the lambda runs.
		ServicePackagesButton = new Button
		{
			Text = "Service Packages",
			ClassId = "ServicePackages",
			Command = new PushNavigationCommand<Pages.ServicePackage.TrainerServicePackagesPage>(Navigation, (page) => page.Trainer = Model),
		};
		// WaitForTask wraps the booking task so ButtonsLayout can show its loading state while the
		// request runs.
		this.BookButton = new Button
		{
			ClassId = "Book",
			Command =
				new Command(
					() => this.ButtonsLayout.WaitForTask(this.BookTimeslot()))
		};
		this.CancelButton = new Button
		{
			Text = this.Localization.TrainerPage.BookingFlowCancelButton,
			ClassId = "Cancel",
			Command = new Command(this.CancelCommand),
		};
	}

	protected override void SetupLayout()
	{
		base.SetupLayout();

		ButtonsLayout = new LoadingStackLayout
		{
			ClassId = "Buttons",
			Children = {CancelButton, BookButton}
		};

		var contentLayout = new RelativeLayout();
		// Cover spans the full width at a 16:9 ratio; a width of 360 gives a height of 202.5.
		contentLayout.Children.Add(
			CoverImage,
			Constraint.RelativeToParent(parent => 0),
			Constraint.RelativeToParent(parent => 0),
			Constraint.RelativeToParent(parent => parent.Width),
			Constraint.RelativeToParent(parent => 9.0 / 16.0 * parent.Width)
		);

		// The border is added before the profile image so it sits behind it, extending 4 units
		// past each edge of the image.
		var borderWidth = 4;
		contentLayout.Children.Add(
			ProfileImageBorder,
			Constraint.RelativeToParent(parent => 1.0 / 3.0 * parent.Width - borderWidth),
			Constraint.RelativeToParent(parent => 9.0 / 16.0 * parent.Width - (1.0 / 6.0 * parent.Width) - borderWidth),
			Constraint.RelativeToParent(parent => 1.0 / 3.0 * parent.Width + 2 * borderWidth),
			Constraint.RelativeToParent(parent => 1.0 / 3.0 * parent.Width + 2 * borderWidth)
		);

		// Square of a third of the width, horizontally centred (left at W/3), with its centre on
		// the cover's bottom edge. For W=360: top 202.5-60=142.5 and size 120, so the centre is at
		// 202.5.
		contentLayout.Children.Add(
			ProfileImage,
			Constraint.RelativeToParent(parent => 1.0 / 3.0 * parent.Width),
			Constraint.RelativeToParent(parent => 9.0 / 16.0 * parent.Width - (1.0 / 6.0 * parent.Width)),
			Constraint.RelativeToParent(parent => 1.0 / 3.0 * parent.Width),
			Constraint.RelativeToParent(parent => 1.0 / 3.0 * parent.Width)
		);

		// Scrolling details plus buttons start at the profile image's bottom (9/16·W + W/6) and
		// fill the remaining height. For W=360 and H=640: top 262.5, height 377.5.
		contentLayout.Children.Add(
			new StackLayout()
			{
				Children =
			{
				new ScrollView(){Content = new StackLayout()
				{
					Children =
					{
						this.NameLabel, this.BiographyTitleLabel, this.BiographyLabel, this.QualificationsTitleLabel, this.QualificationsLabel
					}
				}},
				this.ButtonsLayout
			}
			},
			Constraint.RelativeToParent(parent => (int)0),
			Constraint.RelativeToParent(parent => 9.0 / 16.0 * parent.Width + (1.0 / 6.0 * parent.Width)),
			Constraint.RelativeToParent(parent => parent.Width),
			Constraint.RelativeToParent(parent => parent.Height - 9.0 / 16.0 * parent.Width - 1.0 / 6.0 * parent.Width)
		);

		Content = contentLayout;
	}

	public override void UpdateView()
	{
		base.UpdateView();

		// The format argument is the initials of the trainer on the time slot, not of the loaded
		// Model.
		this.BookButton.Text = String.Format(this.Localization.BookTimeslotPage.BookButton, TimeSlot.TrainerActivity.Trainer.Initials);
	}

	protected override async Task LoadPageAsync()
	{
		var response = await new Api.Controllers.Users.TrainersController().ShowAsync(ModelId);
		// Any status other than None counts as failure and throws before Model is assigned.
		if(response.StatusCode != App.Platform.Api.StatusCode.None)
			throw new Exception();

		Model = response.Trainer;
	}

	protected override void OnPageLoaded()
	{
		this.NameLabel.Text = Model.Name;
		// The title and the section are hidden together whenever the bio is null or empty.
		this.BiographyTitleLabel.IsVisible = !String.IsNullOrEmpty(Model.Bio);
		this.BiographyLabel.IsVisible = !String.IsNullOrEmpty(Model.Bio);
		this.BiographyLabel.Text = HtmlUtility.ExpandHtmlEntities(Model.Bio);
		this.QualificationsTitleLabel.IsVisible = !String.IsNullOrEmpty(Model.Qualifications);
		this.QualificationsLabel.IsVisible = !String.IsNullOrEmpty(Model.Qualifications);
		this.QualificationsLabel.Text = HtmlUtility.ExpandHtmlEntities(Model.Qualifications);
		// These bindings were declared in SetupControls against Show; they resolve only once the
		// context is set here.
		ProfileImage.BindingContext = Model;
		CoverImage.BindingContext = Model;
	}

	protected Request PrepareRequest()
	{
		// Books exactly one client, the current linked client, at the slot's start time; the
		// Single template means no recurrence.
		return new Request
		{
			Appointment = new Request.AppointmentHash
			{
				ClientIds = new List<long> {XLabs.Ioc.Resolver.Resolve<Api.LinkedClients>().Current.Id},
				TrainerActivityId = TimeSlot.TrainerActivity.Id,
				ReccurrenceAttributes = new Request.AppointmentHash.ReccurrenceAttributesHash()
				{
					Template = Request.AppointmentHash.ReccurrenceAttributesHash.TemplateEnum.Single,
					StartsAt = TimeSlot.Since
				}
			}
		};
	}

	protected async Task BookTimeslot()
	{
		var request = this.PrepareRequest();
		var response = await new Api.Controllers.Schedule.AppointmentsController().CreateAsync(request);

		if(response.StatusCode != App.Platform.Api.StatusCode.None)
		{
			// Only the first reported error picks the message.
			var error = response.Appointment.Errors.FirstOrDefault();
			if(error == null)
				await this.DisplayAlert(this.Localization.BookTimeslotPage.FailedBookingAlert.Title, this.Localization.BookTimeslotPage.FailedBookingAlert.Text, this.Localization.BookTimeslotPage.FailedBookingAlert.ConfirmButton);
			else
			{
				var message = this.Localization.BookTimeslotPage.FailedBookingAlert.Text;
				// Looks up a message by the error's On, then its Type; any failure in the lookup
				// is swallowed and the generic failure text stays.
				try { message = this.Localization.BookTimeslotPage.Errors[error.On][error.Type]; } catch { }
				await this.DisplayAlert(this.Localization.BookTimeslotPage.FailedBookingAlert.Title, message, this.Localization.BookTimeslotPage.FailedBookingAlert.ConfirmButton);
			}
		}
		else
		{
			// The success path runs in order: alert, then the RateMe booking event, then
			// navigation to MySchedulePage.
			await this.DisplayAlert(this.Localization.BookTimeslotPage.SuccessfullBookingAlert);
			await XLabs.Ioc.Resolver.Resolve<RateMe>().EventSuccessfullBooking();
			new DetailNavigationCommand<MySchedulePage>().Execute(null);
		}
	}

	protected void CancelCommand()
	{
		// The pop is started but not awaited.
		this.Navigation.PopAsync();
	}
}
}
