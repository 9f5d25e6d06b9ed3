namespace Member.Base.Cells
{
    using ViewCell = App.Platform.Forms.ViewCell;
    using App.Platform.Forms.Controls;
    using System.Windows.Input;
    using Xamarin.Forms;

    /// <summary>
    /// Defines a command cell
    /// </summary>
    public class CommandCell
        : ViewCell
    {
        /// <summary>
        /// Initializes a new instance of the CommandCell class
        /// </summary>
        public CommandCell()
            : base()
        {
            this.TitleLabel = new Label
            {
                ClassId = "Title",
                VerticalOptions = LayoutOptions.Center
            };

            // The image has no source set here, so it shows nothing until a subclass or caller
            // assigns one.
            this.OptionalImage = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };

            var layout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(Device.OnPlatform(15, 15, 0), 0, 0, 0),
                Children =
                {
                    this.TitleLabel,
                    this.OptionalImage
                }
            };

            var tapGestureRecognizer = new TapGestureRecognizer();
            // Command is read at tap time, not when the cell is built, so it may be assigned after
            // construction; if it is still null when tapped, Execute throws.
            tapGestureRecognizer.Tapped += (sender, e) => Command.Execute(null);
            // The tap is attached to the inner layout rather than the cell, so only taps landing
            // on the row's view run the command.
            layout.GestureRecognizers.Add(tapGestureRecognizer);

            View = layout;
        }

        /// <summary>
        /// Gets or sets the title label
        /// </summary>
        protected Label TitleLabel
        { get; set; }

        /// <summary>
        /// Gets or sets the optional image
        /// </summary>
        protected Image OptionalImage
        { get; set; }

        /// <summary>
        /// Gets or sets the command
        /// </summary>
        public ICommand Command
        { get; set; }

        /// <summary>
        /// Gets or sets the label
        /// </summary>
        public string Label
        {
            get
            {
                return TitleLabel.Text;
            }

            set
            {
                TitleLabel.Text = value;
            }
        }
    }
}
