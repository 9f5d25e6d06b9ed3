/*
 * List row for the option picker that shows an option's title and, if one is named, its
 * description, and turns the row green when the row model says it is selected.
 */
using Xamarin.Forms;
using App.Platform.Forms;
using App.Platform.Utils;

namespace Member.Base.Cells
{
	public class OptionCell : App.Platform.Forms.ViewCell
	{
		public Label TitleLabel;
		public Label DescriptionLabel;

		public OptionCell (string titlePropertyName, string descriptionPropertyName)
		{
			TitleLabel = new Label { ClassId = "Title" };
			DescriptionLabel = new Label { ClassId = "Description" };

			var layoutView = new StackLayout();
			layoutView.Children.Add(TitleLabel);
			layoutView.Children.Add(DescriptionLabel);
			View = layoutView;

			// Paths start at Option because each row's binding context wraps the real option, so a
			// titlePropertyName of "Title" binds to "Option.Title".
			TitleLabel.SetBinding(Label.TextProperty, new Binding("Option." + titlePropertyName));
			if (!string.IsNullOrEmpty(descriptionPropertyName)) {
				DescriptionLabel.SetBinding(Label.TextProperty, new Binding("Option." + descriptionPropertyName));
			} else {
				// With no description property there is nothing to bind, so the label is hidden
				// rather than left empty.
				DescriptionLabel.IsVisible = false;
			}
		}

		protected override void OnModelUpdated(object model)
		{
			base.OnModelUpdated(model);

			if (model == null) {
				return;
			}

			// The row model must expose a bool Selected value, such as the wrapper that
			// SelectOptionPage builds.
			var selected = (bool)model.GetPropertyValue("Selected");

			// Only selected rows get a colour; a reused cell is reset for an unselected option.
			if (selected) {
				(View as StackLayout).BackgroundColor = Color.Green;
			} else {
				(View as StackLayout).BackgroundColor = Color.Default;
			}
		}
	}
}
