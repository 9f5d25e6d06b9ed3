/*
 * Builds a square, tappable plate whose side is 0.375 of the given parent width. It stacks three
 * horizontally centered labels: a large middle one, a caption centered in the gap above it and
 * another in the gap below. Positions are recomputed from the labels' measured sizes on each
 * layout pass.
 */
using XLabs.Ioc;
using Xamarin.Forms;
using XLabs.Platform.Services;
using Xamarin;

namespace Member.Base.Pages.Workouts.DefaultWorkoutPageSupport
{
	/// <summary>
	/// Shows a self-sizing plate that shows the count of exercises
	/// </summary>
	public class ExercisesPlate : RelativeLayout
	{
		/// <summary>
		/// Callers attach Tapped handlers or a Command here, and the constructor adds it to the
		/// plate.
		/// </summary>
		public TapGestureRecognizer GestureRecognizer { get; private set; } = new TapGestureRecognizer ();

		public ExercisesPlate (double parentWidth)
		{
			this.HeightRequest = 0.375 * parentWidth;
			this.WidthRequest = 0.375 * parentWidth;

			this.HorizontalOptions = LayoutOptions.CenterAndExpand;
			this.VerticalOptions = LayoutOptions.CenterAndExpand;

			this.ExercisesTopLabel = new Label {
				Text = "PREVIEW", StyleId = "ExercisesTopLabel"
			};

			this.ExercisesLabel = new Label {
				Text = "09", StyleId = "ExercisesLabel"
			};

			this.ExercisesText = new Label {
				Text = "EXERCISES", StyleId = "ExercisesText"
			};

			// With a 150 tall plate, a 50 tall middle label and 20 tall captions, the middle label
			// sits at y 50, this caption at ((150 - 50) / 2 - 20) / 2 = 15 and the bottom caption
			// at (150 + 100 - 20) / 2 = 115, which centers each caption in its gap.
			this.Children.Add (ExercisesTopLabel, Constraint.RelativeToParent (parent => (parent.Width - ExercisesTopLabel.Width) / 2), Constraint.RelativeToParent (parent => ((parent.Height - ExercisesLabel.Height) / 2 - ExercisesTopLabel.Height) / 2));
			this.Children.Add (ExercisesLabel, Constraint.RelativeToParent (parent => (parent.Width - ExercisesLabel.Width) / 2), Constraint.RelativeToParent (parent => (parent.Height - ExercisesLabel.Height) / 2));
			this.Children.Add (ExercisesText, Constraint.RelativeToParent (parent => (parent.Width - ExercisesText.Width) / 2), Constraint.RelativeToParent (parent => (parent.Height + (parent.Height + ExercisesLabel.Height) / 2 - ExercisesText.Height) / 2));
			this.GestureRecognizers.Add (GestureRecognizer);
		}

		public Label ExercisesTopLabel {
			get;
			set;
		}

		public Label ExercisesLabel {
			get;
			set;
		}

		public Label ExercisesText {
			get;
			set;
		}
	}
}
