/*
 * Shows a square tap target that displays how many music tracks a workout has, or an add prompt
 * when it has none. The plate is sized from the width passed in, centres a count label with a
 * caption below it, and exposes its tap recognizer so the owning page can attach a Tapped handler.
 * UpdateView refreshes the count from WorkoutSettings.
 */
using Member.Base.Models.Settings;
using System.Linq;
using Xamarin.Forms;

namespace Member.Base.Pages.Workouts.DefaultWorkoutPageSupport
{
    public class TracksPlate : RelativeLayout
    {
        public TapGestureRecognizer GestureRecognizer { get; private set; } = new TapGestureRecognizer();

        public TracksPlate(double parentWidth)
        {
            // The plate is square at 0.375 of the given width; for example, 400 gives 150 by 150.
            this.HeightRequest = 0.375 * parentWidth;
            this.WidthRequest = 0.375 * parentWidth;
            this.HorizontalOptions = LayoutOptions.CenterAndExpand;
            this.VerticalOptions = LayoutOptions.CenterAndExpand;
            
            this.TracksLabel = new Label { Text = "ADD", StyleId = "TracksLabel"};
            this.TracksText = new Label { Text = "MUSIC TRACKS", StyleId = "TracksText"};
            
            Children.Add (TracksLabel,
                Constraint.RelativeToParent ((parent)=>
                    {
                        return (parent.Width - TracksLabel.Width)/2;
                    }),
            Constraint.RelativeToParent((parent)=>
                    {
                        return (parent.Height - TracksLabel.Height)/2;
                    }));
            Children.Add (TracksText,
                Constraint.RelativeToParent ((parent)=>
                    {
                        return (parent.Width - TracksText.Width)/2;
                    }),
                Constraint.RelativeToParent((parent)=>
                    {
                        // Centres the caption in the space between the bottom of the centred
                        // label, (H + Lh) / 2, and the plate bottom. With H 150, label height 30
                        // and caption height 20, the label ends at 90 and the caption top is (150
                        // + 90 - 20) / 2 = 110.
                        return (parent.Height + (parent.Height+TracksLabel.Height)/2 - TracksText.Height)/2;
                    }));
                    
            GestureRecognizers.Add (GestureRecognizer);
        }   
        public Label TracksLabel { get; set; }
        public Label TracksText { get; set; }
        /// <summary>
        /// SongIds is enumerated with LINQ Count, so a null SongIds throws ArgumentNullException.
        /// An empty sequence shows "ADD", and any other sequence shows its item count.
        /// </summary>
        public void UpdateView(WorkoutSettings workoutSettings)
        {
            if (workoutSettings.SongIds.Count() > 0)
            {
                TracksLabel.Text = workoutSettings.SongIds.Count().ToString();
            }
            else
            {
                TracksLabel.Text = "ADD";
            }
        }
    }
}
