/*
 * Builds a vertically centred stack holding a fixed failure message and a Retry button. The button
 * gets no command here; callers reach it through the Button property to wire up the retry.
 */
using Xamarin.Forms;

namespace Member.Base.Views
{
    public class PageLoadFailedView : StackLayout
    {
        public PageLoadFailedView()
        {
            VerticalOptions = LayoutOptions.CenterAndExpand;

            Label = new Label {
                Text = "Failed to load data",
                HorizontalTextAlignment = TextAlignment.Center
			};

			Button = new Button {
                Text = "Retry"
            };

            Children.Add(Label);
            Children.Add(Button);
        }

        public Label Label { get; set; }

        public Button Button { get; set; }
    }
}
