/*
 * Renders one trainer row in a list. SetupUI stacks a round image, a name label and an arrow
 * image, and OnModelUpdated fills them from a Trainer.Index model, putting a bundled placeholder
 * in place of the picture when the trainer has no image URL.
 */
namespace Member.Base.Cells
{
    using Member.Base.Api.Controllers.Users;
    using Member.Base.Api.Models.Serialize;
    using Xamarin.Forms;
    using App.Platform.Forms.Controls;
    using App.Platform.Ioc.SimpleAdvancedInjector;
using Trainer = Member.Base.Api.Models.Serialize.Trainer;

    [Provides(typeof(TrainerCell))]
    public class TrainerCell : App.Platform.Forms.ViewCell
    {
        public TrainerCell()
        {
        }

        public CircleImage Image
        {
            get;
            set;
        }

        protected override void SetupUI()
        {
            NameLabel = new Label();
            Image = new CircleImage();

            View = new StackLayout() {
                Children =
                {
                    Image,
                    NameLabel,
                    GetArrowImage()
                }
            };
        }

        protected override void OnModelUpdated(object model)
        {
            // Rows are expected to hold Trainer.Index items, the same type TrainersPage casts
            // tapped items to.
            var trainer = model as Trainer.Index;

            NameLabel.Text = trainer.Name;

            if (trainer.Image.Url != null)
            {
                Image.Source = trainer.Image.Url;
            }
            else
            {
                // Both branches assign a string, which is converted implicitly to an ImageSource.
                Image.Source = "Images/TrainerProfileImagePlaceholder.png";
            }
        }
    }
}
