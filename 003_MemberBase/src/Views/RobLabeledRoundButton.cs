/*
 * Lays out a short label inside an inner stack marked Circle, followed by a description label. No
 * round shape is drawn here; only the ClassId values name the parts. Both labels stay public so
 * their text can be changed later.
 */
using Xamarin.Forms;


using NGraphics;

namespace Member.Base.Views
{
	public class RobLabeledRoundButton : CommandStackLayout
	{
		public RobLabeledRoundButton(string shortText, string descriptionText)
		{
			this.ShortLabel = new Label
			{
				ClassId = "Short",
				Text = shortText
			};

			this.DescriptionLabel = new Label
			{
				ClassId = "Description",
				Text = descriptionText
			};

			this.Children.Add(new StackLayout
				{
					ClassId = "Circle",
					Children =
					{
						this.ShortLabel
					}
				});

			this.Children.Add(this.DescriptionLabel);
		}

		public Label ShortLabel { get; set; }
		public Label DescriptionLabel { get; set; }
	}
}
