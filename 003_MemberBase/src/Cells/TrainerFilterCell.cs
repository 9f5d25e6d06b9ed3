/*
 * List cell that shows a trainer's round image above their name, and uses a bundled placeholder
 * image when the trainer has no image URL.
 */
using Member.Base.Api.Models.Serialize.Trainer;
using App.Platform.Forms;
using App.Platform.Forms.Controls;
using App.Platform.Ioc.SimpleAdvancedInjector;
using Xamarin.Forms;
using ViewCell = App.Platform.Forms.ViewCell;

namespace Member.Base.Cells
{
    [Provides(typeof(TrainerFilterCell))]
    public class TrainerFilterCell : ViewCell
    {
        public TrainerFilterCell()
        {
        }

        public CircleImage Image { get; set; }

        protected override void SetupUI()
        {
            NameLabel = new Label();
            Image = new CircleImage();

            // A StackLayout with no orientation set stacks its children vertically, so the image
            // sits above the name.
            View = new StackLayout { Children = { Image, NameLabel } };
        }

        protected override void OnModelUpdated(object model)
        {
            // The model is expected to be a trainer Index; other model types give null here.
            var trainer = model as Index;

            NameLabel.Text = trainer.Name;

            // Only the Url is checked, so the trainer must still carry an Image object for this
            // line to work.
            if (trainer.Image.Url != null)
            {
                Image.Source = trainer.Image.Url;
            }
            else
            {
                Image.Source = "Images/TrainerProfileImagePlaceholder.png";
            }
        }
    }
}
