/*
 * Shows one trainer's profile: a cover photo, a circular profile photo, buttons that open
 * feedback, booking and service-package pages, and name, biography and qualifications text.
 * SetupControls builds the controls and SetupLayout arranges them. LoadPageAsync fetches the
 * trainer whose id is in ModelId and stores it in Model. OnPageLoaded fills the labels from Model
 * and gives it to both image controls as binding context, so it needs a stored trainer. The
 * navigation commands pass Model on to the pages they push.
 */
using System;
using System.Threading.Tasks;
using App.Platform;
using App.Platform.Api;
using App.Platform.Forms.Controls;
using App.Platform.Forms.Pages;
using App.Platform.Ioc.SimpleAdvancedInjector;
using Xamarin.Forms;
using Member.Base.Api.Controllers.Users;
using Member.Base.Api.Models.Serialize.Trainer;
using Member.Base.Api.Models.Trainers.Show;
using Member.Base.Commands;
using Member.Base.Pages.Feedback;
using Member.Base.Pages.Services;
using Member.Base.Views;

namespace Member.Base.Pages.Trainers
{
	[Provides (typeof(TrainerPage))]
	public class TrainerPage : AsyncContentPage
	{
		// ProfileImage
		public PickImageControl<CircleImage> ProfileImage { get; set; }

		public StackLayout ProfileImageBorder { get; set; }

		public PickImageControl<Image> CoverImage { get; set; }

		// Feedback

		public RobLabeledRoundButton FeedbackButton { get; set; }

		public RobLabeledRoundButton BookButton { get; set; }

		// Trainer Name

		public Label NameLabel { get; set; }

		// Biography Title

		public Label BiographyTitleLabel { get; set; }

		// Biography

		public Label BiographyLabel { get; set; }

		// Qualifications

		public Label QualificationsTitleLabel { get; set; }

		public Label QualificationsLabel { get; set; }

		// Service Packages Button

		public Button ServicePackagesButton { get; set; }

		// Model

		public long ModelId { get; set; }

		public Show Model { get; set; }

		// Layout

		protected override void SetupControls ()
		{
			base.SetupControls ();

			// Cover Image

			CoverImage = new PickImageControl<Image> (this, x => Constraint.RelativeToParent (parent => parent.Width - x - 5), x => Constraint.RelativeToParent (parent => parent.Height - x - 5)) {
				Placeholder = "Images/TrainerCoverImagePlaceholder.png",
				Enabled = false
			};
			// The attachment is bound to Show.CoverPhoto but shows nothing until OnPageLoaded sets
			// the binding context. The constructor callbacks map x to parent.Width - x - 5 and
			// parent.Height - x - 5, so x = 40 in a 360 by 640 parent gives 315 and 595.
			CoverImage.SetBinding<Show> (PickImageControl<Image>.AttachmentProperty, m => m.CoverPhoto);

			// Profile Image

			ProfileImage = new PickImageControl<CircleImage> (this, x => Constraint.RelativeToParent (parent => 0.5 * (parent.Width - x)), x => Constraint.RelativeToParent (parent => parent.Height - x)) {
				Placeholder = "Images/TrainerProfileImagePlaceholder.png",
				Enabled = false
			};
			// Here the callbacks give 0.5 * (parent.Width - x) and parent.Height - x, so x = 40 in
			// a 360 by 640 parent gives 160 and 600. The binding to Show.Image also waits for
			// OnPageLoaded.
			ProfileImage.SetBinding<Show> (PickImageControl<CircleImage>.AttachmentProperty, m => m.Image);

			ProfileImageBorder = new StackLayout { ClassId = "ProfileImageBorder" };

			// Feedback Button

			FeedbackButton = new RobLabeledRoundButton ("M", Localization.TrainerPage.FeedbackButton) {
				ClassId = "Message",
				Command = new PushNavigationCommand<FeedbackPage> (Navigation, page => {
					// The lambda reads Model when it runs, not when the command is built, so the
					// pushed page gets whatever Model holds at that moment.
					page.Trainer = Model;
				})
			};

			BookButton = new RobLabeledRoundButton ("B", Localization.TrainerPage.BookButton) {
				ClassId = "Book",
				Command = new PushNavigationCommand<TrainerActivitiesPage> (Navigation, page => {
					page.Trainer = Model;
				})
			};

			// Name

			NameLabel = new Label { ClassId = "Name" };

			// Biography Title

			BiographyTitleLabel = new Label { ClassId = "Title", Text = Localization.TrainerPage.BiographyTitle };

			// Biography

			BiographyLabel = new Label { ClassId = "Section" };

			// Qualifications Title

			QualificationsTitleLabel = new Label { ClassId = "Title", Text = Localization.TrainerPage.QualificationsTitle };

			// Qualifications

			QualificationsLabel = new Label { ClassId = "Section" };


			// Service Packages Button

			ServicePackagesButton = new Button {
				Text = "Service Packages",
				ClassId = "ServicePackages",
				Command = new PushNavigationCommand<ServicePackage.TrainerServicePackagesPage> (Navigation, page => {
					page.Trainer = Model;
				})
			};
		}

		protected override void SetupLayout ()
		{
			base.SetupLayout ();

			// Layout

			int borderWidth = 4;

			// For a 360-wide parent, the cover fills the width at a 16:9 height of 202.5. The
			// profile image is 120 square at x 120, y 202.5 - 60 = 142.5, so it is centred and
			// overlaps the cover's bottom edge by half its height. The border is 128 square at
			// 116, 138.5, four units larger on each side. The remaining content starts at 202.5
			// and takes the rest of the height. Later children draw over earlier ones, so the
			// photo sits above its border.
			Content = new RelativeLayout {
				Children = {
					{
						// Cover Image
						CoverImage,
						Constraint.RelativeToParent (parent => 0),
						Constraint.RelativeToParent (parent => 0),
						Constraint.RelativeToParent (parent => parent.Width),
						Constraint.RelativeToParent (parent => parent.Width / 16 * 9)
					},

					{
						// Profile Image Border
						ProfileImageBorder,
						Constraint.RelativeToParent (parent => parent.Width / 3 - borderWidth),
						Constraint.RelativeToParent (parent => parent.Width / 16 * 9 - parent.Width / 6 - borderWidth),
						Constraint.RelativeToParent (parent => parent.Width / 3 + 2 * borderWidth),
						Constraint.RelativeToParent (parent => parent.Width / 3 + 2 * borderWidth)
					},

					{
						// Profile Image
						ProfileImage,
						Constraint.RelativeToParent (parent => parent.Width / 3),
						Constraint.RelativeToParent (parent => parent.Width / 16 * 9 - parent.Width / 6),
						Constraint.RelativeToParent (parent => parent.Width / 3),
						Constraint.RelativeToParent (parent => parent.Width / 3)
					},

					{
						// Other Content
						new StackLayout {
							// The button row comes first, then only the labels scroll, and the
							// service-packages button follows outside the scroll view.
							Children = {
								new StackLayout {
									ClassId = "RobButtons",
									Children = {
										FeedbackButton,
										BookButton
									}
								},
								new ScrollView {
									Content = new StackLayout {
										Children = {
											NameLabel,
											BiographyTitleLabel,
											BiographyLabel,
											QualificationsTitleLabel,
											QualificationsLabel
										}
									}
								},
								ServicePackagesButton
							}
						},
						Constraint.RelativeToParent (parent => 0),
						Constraint.RelativeToParent (parent => parent.Width / 16 * 9),
						Constraint.RelativeToParent (parent => parent.Width),
						Constraint.RelativeToParent (parent => parent.Height - parent.Width / 16 * 9)
					}
				}
			};
		}

		protected async override Task LoadPageAsync ()
		{
			// ModelId must be set before this runs; if unset it is 0. Any status other than
			// Success throws a bare Exception and leaves Model unchanged.
			var response = await new TrainersController ().ShowAsync (ModelId);
			if (response.StatusCode != StatusCode.Success)
				throw new Exception ();

			Model = response.Trainer;
		}

		protected override void OnPageLoaded ()
		{
			// Descriptions

			NameLabel.Text = Model.Name;

			// The title and body are hidden together when Bio is null or empty, and ?? "" keeps
			// null out of the entity expansion.
			BiographyTitleLabel.IsVisible = !String.IsNullOrEmpty (Model.Bio);
			BiographyLabel.IsVisible = !String.IsNullOrEmpty (Model.Bio);
			BiographyLabel.Text = HtmlUtility.ExpandHtmlEntities (Model.Bio ?? "");

			// Qualifications follow the same rule.
			QualificationsTitleLabel.IsVisible = !String.IsNullOrEmpty (Model.Qualifications);
			QualificationsLabel.IsVisible = !String.IsNullOrEmpty (Model.Qualifications);
			QualificationsLabel.Text = HtmlUtility.ExpandHtmlEntities (Model.Qualifications ?? "");

			// Binding

			ProfileImage.BindingContext = Model;
			// Setting the context here makes the bindings made in SetupControls resolve to the
			// loaded trainer's photos.
			CoverImage.BindingContext = Model;
		}
	}
}
