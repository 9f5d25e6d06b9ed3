/*
 * A horizontal toolbar with a button on each side and a title label between them; a button is
 * visible only when it is given a command.
 */
using Xamarin.Forms;

namespace Member.Base.Views
{
	public class BottomToolbar : StackLayout
	{
		public BottomToolbar(Command leftButtonCommand = null, Command rightButtonCommand = null)
		{
			LeftButton = new Button {
				ClassId = "Left",
				Command = leftButtonCommand,
				IsVisible = leftButtonCommand != null
			};

			TitleLabel = new Label();

			RightButton = new Button {
				ClassId = "Right",
				Command = rightButtonCommand,
				IsVisible = rightButtonCommand != null
			};

			ClassId = "BottomToolbar";
			Orientation = StackOrientation.Horizontal;

			// Each button sits inside its own StackLayout, while the label is added directly;
			// Title reads and writes the label's text.
			Children.Add(new StackLayout {
				Children = { LeftButton }
			});
			Children.Add(TitleLabel);
			Children.Add(new StackLayout {
				Children = { RightButton }
			});
		}

		public Button LeftButton { get; set; }

		public Label TitleLabel { get; set; }

		public Button RightButton { get; set; }

		public string Title
		{
			get {
				return TitleLabel.Text;
			}
			set {
				TitleLabel.Text = value;
			}
		}
	}
}
