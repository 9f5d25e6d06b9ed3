/*
 * A Xamarin.Forms list cell that shows either a workout or a content-provider product, chosen by
 * the model type passed to OnModelUpdated. SetupUI lays out a clock icon and label at the top
 * left, a hidden buy icon at the bottom right and two hidden 4-unit bars along the bottom edge,
 * and registers a tap that opens WorkoutLandingPage. A workout model fills the title, clock and
 * background, sets style classes and starts a content download whose progress widens the bar.
 * Starring flips the flag, awaits StarsController, then restyles.
 */
using System;
using Member.Base.Api.Controllers.Tags;
using ContentProviderProduct = Member.Base.Api.Models.Serialize.ContentProviderProduct;
using Workout = Member.Base.Api.Models.Serialize.Workout;
using Member.Base.Commands;
using Member.Base.Pages.Workouts;
using Xamarin.Forms;

namespace Member.Base.Views
{
	public class EscapeWorkoutCell : EscapeCell
	{
		public EscapeWorkoutCell ()
		{
		}

		public object Model { get; set; }

		public Image ClockImage { get; set; }

		public Label ClockLabel { get; set; }

		public Image BuyImage { get; set; }

		public StackLayout ProgressBar { get; set; }

		public StackLayout ProgressBarBackground { get; set; }

		public WorkoutsPage WorkoutsPage { get; set; }

		protected override void SetupUI ()
		{
			base.SetupUI ();

			ClockImage = new Image {
				ClassId = "ClockImage",
			};
			// Each view is placed with x, y, width and height constraints; the label sits 2 units
			// lower than the icon and overlaps it.
			Children.Add (ClockImage,
				Constraint.RelativeToParent(p => 10),
				Constraint.RelativeToParent(p => 10),
				Constraint.RelativeToParent(p => 40),
				Constraint.RelativeToParent(p => 40)
			);

			ClockLabel = new Label {
				ClassId = "ClockLabel",
			};
			Children.Add (ClockLabel,
				Constraint.RelativeToParent(p => 10),
				Constraint.RelativeToParent(p => 12),
				Constraint.RelativeToParent(p => 40),
				Constraint.RelativeToParent(p => 40)
			);

			BuyImage = new Image {
				ClassId = "BuyImage",
				StyleId = "BUY",
				IsVisible = false,
			};
			// Offsets of 43 on a 40-unit icon leave a 3-unit margin from the right and bottom
			// edges.
			Children.Add (BuyImage,
				Constraint.RelativeToParent(p => p.Width - 43),
				Constraint.RelativeToParent(p => p.Height - 43),
				Constraint.RelativeToParent(p => 40),
				Constraint.RelativeToParent(p => 40)
			);

			int progressHeight = 4;

			ProgressBarBackground = new StackLayout {
				ClassId = "ProgressBarBackground",
				IsVisible = false,
			};
			// The background and the bar share one rectangle; the bar is added later so it is
			// drawn over the background, and UpdateProgressBar changes only its width.
			Children.Add (ProgressBarBackground,
				Constraint.RelativeToParent(p => 0),
				Constraint.RelativeToParent(p => p.Height - progressHeight),
				Constraint.RelativeToParent(p => p.Width),
				Constraint.RelativeToParent(p => progressHeight)
			);

			ProgressBar = new StackLayout {
				ClassId = "ProgressBar",
				IsVisible = false,
			};
			Children.Add (ProgressBar,
				Constraint.RelativeToParent (p => 0),
				Constraint.RelativeToParent (p => p.Height - progressHeight),
				Constraint.RelativeToParent (p => p.Width),
				Constraint.RelativeToParent (p => progressHeight)
			);

			GestureRecognizers.Add(new TapGestureRecognizer {
				Command = new PushNavigationCommand<WorkoutLandingPage> (this.Navigation, (page) => {
					page.Model = Model;
					page.WorkoutsPage = WorkoutsPage;
				}),
			});
		}

		protected async override void StarButtonClick ()
		{
			if(!(Model is Workout.Index)) return;
			var workout = Model as Workout.Index;
			// The flag is flipped before the server call and restyled after it completes.
			workout.Starred = !workout.Starred;
			await LoadingLayout.WaitForTask(new StarsController().StarWorkout(workout.Id, workout.Starred));
			UpdateStyles(workout);
		}

		protected void UpdateProgressBar(double progress)
		{
			// Width is the fraction of the cell width, e.g. progress 0.25 on a 320-wide cell gives
			// 80; ForceLayout applies the new constraint.
			var boundsConstraint = BoundsConstraint.FromExpression(() => new Rectangle(
				ProgressBar.X,
				ProgressBar.Y,
				progress * Width,
				ProgressBar.Height
			), null);
			RelativeLayout.SetBoundsConstraint(ProgressBar, boundsConstraint);
			ForceLayout();
		}

		protected void DownloadWorkoutContent()
		{
			var workout = Model as Workout.Index;
			// UI changes are marshalled to the main thread after the settings task finishes; the
			// bars are shown only while a download runs and stay hidden if content is already
			// present.
			Member.Base.Models.Settings.WorkoutSettings.ForWorkout(workout.Id).ContinueWith((task) =>
				Xamarin.Forms.Device.BeginInvokeOnMainThread(async() => {
					if(!(await workout.ContentDownloaded())) {
						UpdateProgressBar(0);
						ProgressBar.IsVisible = true;
						ProgressBarBackground.IsVisible = true;
						await workout.DownloadContent(UpdateProgressBar);
						ProgressBar.IsVisible = false;
						ProgressBarBackground.IsVisible = false;
					}
				})
			);
		}

		public virtual void OnModelUpdated (object model)
		{
			Model = model;
			
			if(Model is Workout.Index) {
				var workout = Model as Workout.Index;
				TitleLabel.Text = workout.Title;
				ClockLabel.Text = (workout.TotalTime / 60).ToString();

				// With no URL the existing background source is left unchanged.
				if (!String.IsNullOrEmpty (workout.LandingImageUrl))
					BackgroundImage.Source = ImageSource.FromUri (new Uri (workout.LandingImageUrl));

				UpdateStyles (workout);
				DownloadWorkoutContent ();
			}

			if(Model is ContentProviderProduct.Index) {
				var product = Model as ContentProviderProduct.Index;
				LoadingLayout.IsVisible = false;
				ClockImage.IsVisible = false;
				ClockLabel.IsVisible = false;
				BuyImage.IsVisible = true;
				TitleLabel.Text = product.Name;
			}
		}

		protected void UpdateStyles(Workout.Index workout)
		{
			// ClassId is rebuilt from empty so earlier flags do not linger; a starred private
			// workout gives " Starred Private".
			ClassId = String.Empty;
			if (workout.Starred)
				ClassId += " Starred";
			if (workout.Visibility == Workout.Index.VisibilityEnum.Private)
				ClassId += " Private";
			if(StarButton != null)
			StarButton.StyleId = workout.Starred ? "Filled Star Button" : "Empty Star Button";
		}
	}
}
