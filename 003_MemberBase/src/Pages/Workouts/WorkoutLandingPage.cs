/*
 * Shows either a workout or a purchasable product on one page, choosing by the runtime type of
 * Model. OnPageLoaded fills the labels through PageLoadedForWorkout or PageLoadedForProduct and
 * switches between the Start button and the Buy button with its price. Buying pushes a
 * CreditCardPage with a one-item purchase and PurchaseSuccess as its callback. That callback
 * stores the Order, pops back, reloads the owning WorkoutsPage, rebuilds Model as a workout from
 * the first ordered workout and fades the image in. The toolbar star exists only for workouts; it
 * toggles Starred through StarsController and broadcasts the change over MessagingCenter.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Xamarin.Forms;

using Member.Base.Api.Controllers.Orders;
using Member.Base.Api.Controllers.Tags;
using Member.Base.Api.Models.Serialize.Order;
using Member.Base.Api.Models.Serialize.Purchase;
using Member.Base.Api.Models.Serialize.Workout;
using Member.Base.Api.Models.Stars.Touch;
using Member.Base.Commands;
using Member.Base.Pages.Payment;

using App.Platform.Ioc.SimpleAdvancedInjector;

namespace Member.Base.Pages.Workouts
{
	[Provides(typeof(WorkoutLandingPage))]
    public class WorkoutLandingPage : AsyncContentPage
	{
		public WorkoutLandingPage()
		{
		}



        /// <summary>
        /// The current workout.
        /// </summary>
        /// <value>
        /// The workout.
        /// </value>
        public Index Workout {
            // This is null whenever Model is not an Index, because `as` yields null on a type
            // mismatch. The star command and the workout path assume it is set.
            get { return Model as Index; }
        }



        /// <summary>
        /// Gets the product.
        /// </summary>
        /// <value>The product.</value>
        public Api.Models.Serialize.ContentProviderProduct.Index Product {

            // This is null unless Model is a ContentProviderProduct.Index. PurchaseWorkout reads
            // Product.Id, so buying only works on the product path.
            get { return Model as Api.Models.Serialize.ContentProviderProduct.Index; }

        }



        /// <summary>
        /// The current model.
        /// </summary>
        /// <value>
        /// The model.
        /// </value>
        public object Model {
            // Set before the page loads. Its runtime type alone picks the workout or product path,
            // and PurchaseSuccess replaces it with a new Index.
            get;
            set;
        }



        /// <summary>
        /// The purchased order.
        /// </summary>
        /// <value>
        /// The order.
        /// </value>
        protected Api.Models.Serialize.Order.Purchased Order {
            // Assigned only in PurchaseSuccess. The Start command reads Order.Workouts[0] whenever
            // Model is not an Index.
            get;
            set;
        }



        /// <summary>
        /// The WorkoutsPage.
        /// </summary>
        /// <returns>The workouts page.</returns>
		public WorkoutsPage WorkoutsPage {
			// Must be set by whoever opens this page before a purchase completes, because
			// PurchaseSuccess calls Reload on it.
			get;
			set;
		}



		/// <summary>
		/// Background Image.
		/// </summary>
		public Image BackgroundImageControl {
			get;
			set;
		}



		/// <summary>
		/// Title label.
		/// </summary>
		public Label TitleLabel {
			get;
			set;
		}



		/// <summary>
		/// Subtitle Label.
		/// </summary>
		public Label SubtitleLabel {
			get;
			set;
		}



		/// <summary>
		/// Description Label.
		/// </summary>
		public Label DescriptionLabel {
			get;
			set;
		}



		/// <summary>
		/// Price Label.
		/// </summary>
		public Label PriceLabel {
			get;
			set;
		}



		/// <summary>
		/// Start Button.
		/// </summary>
		/// <returns>The button.</returns>
		public Button StartButton {
			get;
			set;
		}



		/// <summary>
		/// Buy button.
		/// </summary>
		/// <returns>The buy button.</returns>
		public Button BuyButton {
			get;
			set;
		}



		/// <summary>
		/// Progress bar.
		/// </summary>
		/// <returns>The progress bar.</returns>
		public StackLayout ProgressBar
		{
			// Both progress layouts start hidden, and nothing in this class shows them. Subclasses
			// can drive them through UpdateProgressBar.
			get;
			set;
		}



		/// <summary>
		/// Progress bar background.
		/// </summary>
		/// <returns>The progress bar.</returns>
		public StackLayout ProgressBarBackground
		{
			get;
			set;
		}



		/// <summary>
		/// View setup.
		/// </summary>
		protected override void SetupControls()
		{
			base.SetupControls();

			Title = Localization.WorkoutLandingPage.Title;

			BackgroundImageControl = new Image();

			TitleLabel = new Label
			{
				ClassId = "Title"
			};

			SubtitleLabel = new Label
			{
				ClassId = "Subtitle"
			};

			DescriptionLabel = new Label
			{
				ClassId = "Description"
			};

			PriceLabel = new Label()
			{
				ClassId = "PriceLabel",
			};

			ProgressBar = new StackLayout {
				ClassId = "ProgressBar",
				IsVisible = false,
			};

			ProgressBarBackground = new StackLayout {
				ClassId = "BackgroundPrgrs",
				IsVisible = false,
			};

			StartButton = new Button
			{
				ClassId = "Start",
	            Text = Localization.WorkoutLandingPage.StartButton,
				Command = new PushNavigationCommand<WorkoutPage>(
					Navigation,
	                page =>
					{
						// This runs when the button is pressed, not when it is built, so it sees
						// the Model current at tap time, including the Index that PurchaseSuccess
						// installs.
						if (Model is Index)
		                {
							page.ModelId = Workout.Id;
		                }
		                else
		                {
							// Only the first workout in the order is used; any further workouts
							// are not read here.
							page.ModelId = Order.Workouts[0].Id;
		                }
					}
				)
			};

			BuyButton = new Button
			{
				ClassId = "Buy",
				StyleId = "Buy Button",
				Text = Localization.WorkoutLandingPage.BuyButton,
				Command = new Command(PurchaseWorkout)
			};
		}



		/// <summary>
		/// Starts the purchasing process for the workout.
		/// </summary>
		protected void PurchaseWorkout() {
			// Builds a single-entry list holding one unit of the product being shown, typed as a
			// content provider product.
			var purchases = new List<Api.Models.Serialize.Purchase.Form> {
				new Member.Base.Api.Models.Serialize.Purchase.Form()
				{
					Quantity = 1,
					ProductType = Api.Models.Serialize.Purchase.Form.ProductTypeEnum.ContentProviderProduct,
					ProductId = Product.Id
				}
			};

			// The lambda configures the CreditCardPage before it is pushed. It hands that page the
			// list, plus PurchaseSuccess so the page can report the resulting order back.
			new PushNavigationCommand<CreditCardPage>(Navigation,
				page =>
				{
					page.Purchases = purchases;
					page.OnSuccess = PurchaseSuccess;
				}
			).Execute(null);
		}



		/// <summary>
		/// Wait for background image.
		/// </summary>
		/// <param name="lambda"></param>
		protected void WaitForBackgroundImage(Action lambda)
		{
			// Runs the action at once if the image has finished loading. Otherwise the action
			// waits until the image raises a change of IsLoading.
			if (BackgroundImageControl.IsLoading)
			{
				BackgroundImageControl.PropertyChanged += (sender, e) =>
				{
					if (e.PropertyName == "IsLoading")
					{
						lambda();
					}
				};
			}
			else
			{
				lambda();
			}
		}



		/// <summary>
		/// Sets up the workout model for display after a purchase.
		/// </summary>
		/// <param name="order">Order receipt.</param>
		protected async void PurchaseSuccess(Purchased order)
		{
			// The purchase controls are hidden before the card page is popped, so they are already
			// gone when this page reappears.
			Order = order;

			BuyButton.IsVisible = false;
			PriceLabel.IsVisible = false;

			await Navigation.PopAsync(true);

			// Opacity is zeroed before the new source is set so SplashAnimation can fade the image
			// from 0 to 1 once it loads. With a null URL the previous source stays.
			BackgroundImageControl.Opacity = 0;
			if (Order.Workouts[0].LandingImageUrl != null) {
				BackgroundImageControl.Source = ImageSource.FromUri(new Uri(Order.Workouts[0].LandingImageUrl));
			}

			// Reload the passed WorkoutsPage ...
            WorkoutsPage.Reload();

			// ... and then setup for display afterwards.
            Model = new Index {
				Id = Order.Workouts[0].Id,
				Title = Order.Workouts[0].Title,
				SubTitle = Order.Workouts[0].SubTitle,
				Description = Order.Workouts[0].Description,
				LandingImageUrl = Order.Workouts[0].LandingImageUrl,
				Starred = Order.Workouts[0].Starred
			};

			// Because Model is now an Index, this takes the workout path and shows the start
			// button. The image then fades in.
			OnPageLoaded();
			SplashAnimation();
		}



		/// <summary>
		/// Setups the labels layout, this is seperaed out from the rest for virtual purposes.
		/// </summary>
		/// <returns>The labels layout.</returns>
		protected virtual StackLayout SetupLabelsLayout()
		{
			// Children go in title, subtitle, description order. Overriding lets a subclass change
			// the text block while SetupLayout still places it over the full page.
			var labelsLayout = new StackLayout
			{
				ClassId = "Text"
			};
            labelsLayout.Children.Add(TitleLabel);
			labelsLayout.Children.Add(SubtitleLabel);
			labelsLayout.Children.Add(DescriptionLabel);

			return labelsLayout;
		}



		/// <summary>
		/// View layout.
		/// </summary>
		protected override void SetupLayout()
		{
			base.SetupLayout();

			// Children are added back to front. The image, labels and price each fill the whole
			// page, and later ones are drawn over earlier ones.
			Content = new RelativeLayout();

			(Content as RelativeLayout).Children.Add(
				BackgroundImageControl,
				Constraint.RelativeToParent(
					(parent) => { return 0; }
				),
				Constraint.RelativeToParent(
					(parent) => { return 0; }
				),
				Constraint.RelativeToParent(
					(parent) => { return parent.Width; }
				),
				Constraint.RelativeToParent(
					(parent) => { return parent.Height; }
				)
			);

			// Called after the image is added, so the text sits above it. The progress background
			// is 206 by 36 and centred; the 200 by 30 bar sits inside it with 3 units on each
			// side. On a 400-wide page the background starts at x 97 and the bar at x 100. Start
			// and Buy share one 100 by 100 slot, centred horizontally, with its bottom 20 above
			// the page bottom (y = height - 120). The PageLoaded methods keep only one of the two
			// visible.
			var labelsLayout = SetupLabelsLayout();

			(Content as RelativeLayout).Children.Add(
				labelsLayout,
				Constraint.RelativeToParent(
					(parent) => { return 0; }
				),
				Constraint.RelativeToParent(
					(parent) => { return 0; }
				),
				Constraint.RelativeToParent(
					(parent) => { return parent.Width; }
				),
				Constraint.RelativeToParent(
					(parent) => { return parent.Height; }
				)
			);

            (Content as RelativeLayout).Children.Add(
				PriceLabel,
				Constraint.RelativeToParent(
					(parent) => { return 0; }
				),
				Constraint.RelativeToParent(
					(parent) => { return 0; }
				),
				Constraint.RelativeToParent(
					(parent) => { return parent.Width; }
				),
				Constraint.RelativeToParent(
					(parent) => { return parent.Height; }
				)
			);

            (Content as RelativeLayout).Children.Add(
                ProgressBarBackground,
				Constraint.RelativeToParent(
					(parent) => { return 0.5 * (parent.Width - 200 - 6); }
				),
				Constraint.RelativeToParent(
					(parent) => { return 0.5 * (parent.Height - 30 - 6); }
				),
				Constraint.RelativeToParent(
					(parent) => { return 200 + 6; }
				),
				Constraint.RelativeToParent(
					(parent) => { return 30 + 6; }
				)
            );

            (Content as RelativeLayout).Children.Add(
                ProgressBar,
				Constraint.RelativeToParent(
					(parent) => { return 0.5 * (parent.Width - 200); }
				),
				Constraint.RelativeToParent(
					(parent) => { return 0.5 * (parent.Height - 30); }
				),
				Constraint.RelativeToParent(
					(parent) => { return 200; }
				),
				Constraint.RelativeToParent(
					(parent) => { return 30; }
				)
			);

			(Content as RelativeLayout).Children.Add(
				StartButton,
				Constraint.RelativeToParent(
					(parent) => { return 0.5 * (parent.Width - 100); }
				),
				Constraint.RelativeToParent(
					(parent) => { return parent.Height - 20 - 100; }
				),
				Constraint.RelativeToParent(
					(parent) => { return 100; }
				),
				Constraint.RelativeToParent(
					(parent) => { return 100; }
				)
			);

			(Content as RelativeLayout).Children.Add(
				BuyButton,
				Constraint.RelativeToParent(
					(parent) => { return 0.5 * (parent.Width - 100); }
				),
				Constraint.RelativeToParent(
					(parent) => { return parent.Height - 20 - 100; }
				),
				Constraint.RelativeToParent(
					(parent) => { return 100; }
				),
				Constraint.RelativeToParent(
					(parent) => { return 100; }
				)
			);
		}



		/// <summary>
		/// Toolbar configuration.
		/// </summary>
		protected override void SetupToolbar()
		{
			base.SetupToolbar();

			// The command flips Starred locally first, then awaits the server call, restyles the
			// star, and sends UpdateWorkoutStar with the workout Id to any subscribers. It reads
			// Workout, so it only works while Model is an Index.
			ToolbarStarButton = new Button
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Command = new Command(async x =>
				{
					Workout.Starred = !Workout.Starred;
					await new StarsController().StarWorkout(Workout.Id, Workout.Starred);
					UpdateToolbar();
					MessagingCenter.Send(this,
						MessagingCenterEvents.UpdateWorkoutStar,
						Workout.Id);
				})
			};
		}



		protected virtual void SplashAnimation()
		{
			WaitForBackgroundImage(() => {
				// Fades the image in by mapping t from 0 to 1 onto Opacity over 1000 ms in 16 ms
				// steps, then shows the Start button when the animation finishes.
				BackgroundImageControl.Animate("PurchaseAnimation", t =>
				{
					BackgroundImageControl.Opacity = t;
				}, 16, 1000, null, (x, y) =>
				{
					StartButton.IsVisible = true;
				});
			});
		}




		/// <summary>
		/// Updates the view for display.
		/// </summary>
        public override void UpdateView()
        {
			// The star is added only for a workout. For a product the reference is set to null,
			// which makes UpdateToolbar do nothing.
			if (Model is Index) {
				ToolbarElements.Add(ToolbarStarButton);
			}
            else
            {
                ToolbarStarButton = null;
            }

            base.UpdateView();
        }



		/// <summary>
		/// Updates the favorites toolbar icon.
		/// </summary>
		protected void UpdateToolbar()
		{
			// Null on the product path, where no star is shown.
			if (ToolbarStarButton != null)
			{
                if (Workout.Starred == true)
                {
					ToolbarStarButton.StyleId = "Filled Toolbar Star Button";
					ToolbarStarButton.ClassId = "FilledToolbarStarButton";
                }
                else
                {
					ToolbarStarButton.StyleId = "Empty Toolbar Star Button";
					ToolbarStarButton.ClassId = "EmptyToolbarStarButton";
                }
			}
		}



		/// <summary>
		/// Called when [page loaded].
		/// </summary>
		protected override void OnPageLoaded()
        {
            base.OnPageLoaded();

            // The two checks are independent. A Model of neither type leaves the labels and
            // buttons as they were, but the toolbar is still refreshed.
            if (Model is Index) {
				PageLoadedForWorkout();
			}
            if (Model is Api.Models.Serialize.ContentProviderProduct.Index)
            {
                PageLoadedForProduct();
            }
            
			UpdateToolbar();
        }



        protected virtual void PageLoadedForWorkout()
        {
            TitleLabel.Text = Workout.Title;
            SubtitleLabel.Text = Workout.SubTitle;
            DescriptionLabel.Text = Workout.Description;

            // Only Start is shown on this path; PageLoadedForProduct sets the opposite.
            StartButton.IsVisible = true;
            PriceLabel.IsVisible = false;
            BuyButton.IsVisible = false;

            // Only the workout path sets a background image. A null URL leaves the current source
            // in place.
            if (Workout.LandingImageUrl != null) {
                BackgroundImageControl.Source = ImageSource.FromUri(new Uri(Workout.LandingImageUrl));
            }
        }



        protected virtual void PageLoadedForProduct()
        {
            TitleLabel.Text = Product.Name;
            SubtitleLabel.Text = Product.SubCategoryName;
            DescriptionLabel.Text = Product.Description;
            // The price text arrives already formatted from PrettyPrice and is shown only on this
            // path.
            PriceLabel.Text = Product.Price.PrettyPrice;

            StartButton.IsVisible = false;
            PriceLabel.IsVisible = true;
            BuyButton.IsVisible = true;
        }



		/// <summary>
		/// Updates the progress bar.
		/// </summary>
		/// <param name="progress"></param>
		protected virtual void UpdateProgressBar(Double progress)
		{

		}
    }
}
