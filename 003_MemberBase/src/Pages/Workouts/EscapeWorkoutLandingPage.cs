/*
 * Adds a dedicated title label to the workout landing page, placed above the subtitle and
 * description. Once a workout loads whose content is not yet downloaded, the page hides the start
 * button, shows a progress bar and downloads the content. The bar's width follows download
 * progress, and the splash animation plays after the download finishes.
 */
using System;


using Member.Base.Api.Models.Serialize;
using Member.Base.Views;

using NodaTime;

using Xamarin.Forms;

namespace Member.Base.Pages.Workouts
{
	public class EscapeWorkoutLandingPage : WorkoutLandingPage
	{
		public EscapeWorkoutLandingPage()
			: base()
		{
		}


		public EscapeTitleLabel EscapeTitleLabel { get; set; }



		protected override void SetupControls()
		{
			base.SetupControls();

			this.EscapeTitleLabel = new EscapeTitleLabel();
		}

		protected override StackLayout SetupLabelsLayout()
		{
			var labelsLayout = new StackLayout()
			{
				ClassId = "Text",

				Children =
				{
					EscapeTitleLabel,
					SubtitleLabel,
					DescriptionLabel,
				},
			};

			return labelsLayout;
		}

		protected override async void PageLoadedForWorkout()
		{
			base.PageLoadedForWorkout();
			this.EscapeTitleLabel.Text = Workout.Title;

			var downloaded = await Workout.ContentDownloaded();

			if (!downloaded)
			{
				this.BackgroundImageControl.Opacity = 0;

				this.UpdateProgressBar(0);

				this.ProgressBar.IsVisible = true;
				this.ProgressBarBackground.IsVisible = true;

				// The start button stays hidden until DownloadContent completes, so the workout
				// cannot be started before its content is in place.
				this.StartButton.IsVisible = false;

				// UpdateProgressBar is passed as the progress callback, so each reported value
				// resizes the bar.
				await Workout.DownloadContent(this.UpdateProgressBar);

				this.ProgressBar.IsVisible = false;
				this.ProgressBarBackground.IsVisible = false;

				this.StartButton.IsVisible = true;

				this.SplashAnimation(); //If we didnt have the content already downloaded and ready to go simply play the splash animation.
			}
		}

		protected override void UpdateProgressBar(double progress)
		{
			int progressWidth = 200;
			int progressHeight = 30;

			// The bar's width is progress times 200 at a fixed height of 30, so a progress of 0.25
			// gives a 50-unit-wide bar and 1 fills all 200 units.
			RelativeLayout.SetBoundsConstraint(this.ProgressBar, BoundsConstraint.FromExpression(() => new Rectangle(this.ProgressBar.X, this.ProgressBar.Y, progress * progressWidth, progressHeight), null));

			(this.Content as RelativeLayout).ForceLayout();
		}

		protected override void PageLoadedForProduct()
		{
			base.PageLoadedForProduct();

			this.EscapeTitleLabel.Text = Product.Name;
		}
	};
}
