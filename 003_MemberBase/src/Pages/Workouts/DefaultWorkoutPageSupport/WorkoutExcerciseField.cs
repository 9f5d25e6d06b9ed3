/*
 * Shows the name of the upcoming exercise between previous and next buttons, driven by a
 * WorkoutPlayer's exercise events. The constructor lays out two 45-unit square buttons at the
 * outer edges with the label filling the middle, and both buttons start hidden. Once
 * SubscribeToEvents is called, each exercise start sets button visibility and label text from the
 * started index, and stop or done hides all three elements.
 */
using System;
using Xamarin.Forms;
using Member.Base;                  

namespace Member.Base.Pages.Workouts.DefaultWorkoutPageSupport
{
    

    public class WorkoutExcerciseField : StackLayout
    {
        public WorkoutExcerciseField()
        {
            TextLabel = new Label
            {
                StyleId = "NextExerciseLabel"
            };
            PrevExerciseButton = new Button
            {
                StyleId = "PrevExerciseButton",
                IsVisible = false
            };
            this.NextExerciseButton = new Button
            {
                StyleId = "NextExerciseButton",
                IsVisible = false
            };

             

            RelativeLayout = new RelativeLayout();
            RelativeLayout.Children.Add (PrevExerciseButton,
                Constraint.RelativeToParent ((parent)=>{return 0;}),
                Constraint.RelativeToParent ((parent)=>{return 0;}),
                Constraint.RelativeToParent ((parent)=>{return 45;}),
                Constraint.RelativeToParent ((parent)=>{return 45;}));
            // The label fills the width between the buttons. With a parent 300 wide, the label
            // spans 45 to 255 and the next button sits at 255 to 300.
            RelativeLayout.Children.Add (TextLabel,
            Constraint.RelativeToParent ((parent)=>{return 45;}),
            Constraint.RelativeToParent ((parent)=>{return 0;}),
            Constraint.RelativeToParent ((parent)=>{return parent.Width-90;}),
            Constraint.RelativeToParent ((parent)=>{return 45;}));

            RelativeLayout.Children.Add (NextExerciseButton,
                Constraint.RelativeToParent ((parent)=>{return parent.Width-45;}),
                Constraint.RelativeToParent ((parent)=>{return 0;}),
                Constraint.RelativeToParent ((parent)=>{return 45;}),
                Constraint.RelativeToParent ((parent)=>{return 45;}));

            
            Children.Add(RelativeLayout);
        }
        public Button PrevExerciseButton { get; set; }
        public Label TextLabel { get; set; }
        public Button NextExerciseButton { get; set; }
        public RelativeLayout RelativeLayout { get; set; }
        public void SubscribeToEvents(WorkoutPlayer workoutPlayer)
        {
            // Take a workout of three exercises. Index 0 hides the previous button and shows
            // "NEXT: " with the name at index 1. Index 2 shows only the previous button and the
            // last-exercise message.
            workoutPlayer.OnExerciseStart += (int index) =>
            {
                PrevExerciseButton.IsVisible = index > 0;
                NextExerciseButton.IsVisible = index + 1 < workoutPlayer.Workout.Excercises.Count;
                // The label must be made visible again here because Hide turns it off on stop or
                // done.
                TextLabel.IsVisible = true;
                if (index + 1 < workoutPlayer.Workout.Excercises.Count)
                {
                    TextLabel.Text = "NEXT: " + workoutPlayer.Workout.Excercises[index + 1].Name;
                }
                else
                {
                    TextLabel.Text = "THIS IS YOUR LAST EXERCISE";
                }
            };
            workoutPlayer.OnStop += Hide;
            workoutPlayer.OnDone += Hide;
        }
        public void Hide()
        {
            PrevExerciseButton.IsVisible = false;
            NextExerciseButton.IsVisible = false;
            TextLabel.IsVisible = false;
        }
    }
}
