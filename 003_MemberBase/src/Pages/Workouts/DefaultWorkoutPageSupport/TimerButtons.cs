/*
 * Builds a row of workout timer controls whose visible buttons follow the playback state of a
 * WorkoutPlayer. The constructor creates four buttons, places them in one RelativeLayout wrapped
 * by this StackLayout, and shows only Start at first. After SubscribeToEvents is called, the
 * player's start, pause, resume, stop and done events switch visibility between three states:
 * Start alone, Pause with Stop, or Resume with Stop. Pause and Resume share the same left slot,
 * and no handler ever shows both at once.
 */
using Member.Base.Models.Settings;
using Xamarin.Forms;
using XLabs.Ioc;

namespace Member.Base.Pages.Workouts.DefaultWorkoutPageSupport
{
    public class TimerButtons : StackLayout
    {
        public TimerButtons()
        {
            // Each button's text comes from the Localization resolved through the XLabs Resolver,
            // so a Localization must be registered there before this control is created.
            StartButton = new Button()
            {
                Text = Resolver.Resolve<Localization>().WorkoutPage.StartButton,
                StyleId = "StartButton",
                ClassId = "DLLVioletButton",
            };
            PauseButton = new Button()
            {
                Text = Resolver.Resolve<Localization>().WorkoutPage.PauseButton,
                ClassId = "DLLGrayButton",
                IsVisible = false
            };
            ResumeButton = new Button()
            {
                Text = Resolver.Resolve<Localization>().WorkoutPage.ResumeButton,
                ClassId = "DLLGrayButton",
                IsVisible = false
            };
            StopButton = new Button()
            {
                Text = Resolver.Resolve<Localization>().WorkoutPage.StopButton,
                ClassId = "DLLGrayButton",
                IsVisible = false
            };

            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;
                    
            RelativeLayout = new RelativeLayout();
            // Start covers the whole layout, which works because it is only visible while the
            // other three are hidden.
            RelativeLayout.Children.Add(StartButton, 
                Constraint.RelativeToParent((parent)=>{return 0;}),
                Constraint.RelativeToParent((parent)=>{return 0;}),
                Constraint.RelativeToParent((parent)=>{return parent.Width;}),
                Constraint.RelativeToParent((parent)=>{return parent.Height;})
                );
            // Pause and Resume occupy the same left half, and the lambda reads this StackLayout's
            // current Spacing. With a parent 300 wide and Spacing 6, each is (300 - 6) / 2 = 147
            // wide, starting at 0.
            RelativeLayout.Children.Add(PauseButton, 
                Constraint.RelativeToParent((parent)=>{return 0;}),
                Constraint.RelativeToParent((parent)=>{return 0;}),
                Constraint.RelativeToParent((parent)=>{return (parent.Width - Spacing)/2;}),
                Constraint.RelativeToParent((parent)=>{return parent.Height;})
                );
            RelativeLayout.Children.Add(ResumeButton, 
                Constraint.RelativeToParent((parent)=>{return 0;}),
                Constraint.RelativeToParent((parent)=>{return 0;}),
                Constraint.RelativeToParent((parent)=>{return (parent.Width - Spacing)/2;}),
                Constraint.RelativeToParent((parent)=>{return parent.Height;})
                );
            
            // Stop takes the right half, after the gap: with the same numbers it starts at 147 + 6
            // = 153 and ends at 300, leaving Spacing units between it and Pause or Resume.
            RelativeLayout.Children.Add(StopButton, 
                Constraint.RelativeToParent((parent)=>{return (parent.Width   - Spacing)/2 + Spacing;}),
                Constraint.RelativeToParent((parent)=>{return 0;}),
                Constraint.RelativeToParent((parent)=>{return (parent.Width   - Spacing)/2;}),
                Constraint.RelativeToParent((parent)=>{return parent.Height;})
                );


            Children.Add(RelativeLayout);
        }
        public Button StartButton { get; set; }
        public Button PauseButton { get; set; }
        public Button ResumeButton { get; set; }
        public Button StopButton { get; set; }

        public RelativeLayout RelativeLayout { get; set; }
        /// <summary>
        /// Each call adds another set of handlers, and those handlers keep a reference to this
        /// control. Every handler only sets fixed visibility values, so repeated subscriptions
        /// still end in the same visible state.
        /// </summary>
        public void SubscribeToEvents(WorkoutPlayer workoutPlayer)
        {
            // Start and resume lead to the same state, with Pause and Stop shown.
            workoutPlayer.OnStart += () =>
            {
                StartButton.IsVisible = false;
                PauseButton.IsVisible = true;
                ResumeButton.IsVisible = false;
                StopButton.IsVisible = true;
            };
            workoutPlayer.OnPause += () =>
            {
                StartButton.IsVisible = false;
                PauseButton.IsVisible = false;
                ResumeButton.IsVisible = true;
                StopButton.IsVisible = true;
            };
            workoutPlayer.OnResume += () =>
            {
                StartButton.IsVisible = false;
                PauseButton.IsVisible = true;
                ResumeButton.IsVisible = false;
                StopButton.IsVisible = true;
            };
            // Stop and done both return to the initial layout, with only Start visible.
            workoutPlayer.OnStop += () =>
            {
                StartButton.IsVisible = true;
                PauseButton.IsVisible = false;
                ResumeButton.IsVisible = false;
                StopButton.IsVisible = false;
            };
            workoutPlayer.OnDone += () =>
            {
                StartButton.IsVisible = true;
                PauseButton.IsVisible = false;
                ResumeButton.IsVisible = false;
                StopButton.IsVisible = false;
            };
        }
        /// <summary>
        /// Removes every child of this StackLayout and adds the same RelativeLayout back, leaving
        /// it as the only child.
        /// </summary>
        public void DirtyHack()
        {
            this.Children.Clear();
            this.Children.Add(RelativeLayout);
        }
    }
}
