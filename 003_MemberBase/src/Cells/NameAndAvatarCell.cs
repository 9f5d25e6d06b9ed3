/*
 * Builds a table cell that shows a round 50x50 avatar beside a borderless text entry in one
 * horizontal row. Placeholder passes straight through to the entry. The bindable Image property
 * stores a string and copies it into the avatar's source, whether it is set in code or through a
 * binding.
 */
using XLabs.Forms.Controls;
using Xamarin.Forms;

namespace Member.Base.Cells
{
    public class NameAndAvatarCell : App.Platform.Forms.ViewCell
    {
        public NameAndAvatarCell()
        {

            AvatarImage = new CircleImage
            {
                WidthRequest         = 50,
                HeightRequest        = 50,
                HorizontalOptions    = Xamarin.Forms.LayoutOptions.Start,
                VerticalOptions      = Xamarin.Forms.LayoutOptions.CenterAndExpand
            };

            NameEntry = new ExtendedEntry
            {
                HorizontalOptions       = Xamarin.Forms.LayoutOptions.FillAndExpand,
                VerticalOptions         = Xamarin.Forms.LayoutOptions.CenterAndExpand,
                HasBorder               = false
            };

            {
                View = new Xamarin.Forms.StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding     = new Thickness(Device.OnPlatform(15, 0, 0), 0, 0, 0),
                    Children = { AvatarImage, NameEntry }
                };
            }
        }

        public CircleImage AvatarImage     { get; set; }
        public ExtendedEntry NameEntry     { get; set; }

        public string Placeholder {
            get { return NameEntry.Placeholder; }
            set { NameEntry.Placeholder = value; }
        }

        public static readonly BindableProperty ImageProperty =
            BindableProperty.Create(
                "Image",
                typeof(string),
                typeof(NameAndAvatarCell),
                null,
                BindingMode.TwoWay,
                null,
                null,
                (b, o, n) => ((NameAndAvatarCell)b).Image = (string)n
            );

        public string Image {
            get { return (string)GetValue(ImageProperty); }
            set
            {
                SetValue(ImageProperty, value);
                // The string is implicitly converted to an ImageSource and loaded as a file
                // source.
                AvatarImage.Source = value;
            }
        }

    }
}
