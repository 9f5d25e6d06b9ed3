namespace Member.Base.Cells
{
    using ViewCell = App.Platform.Forms.ViewCell;
    using App.Platform.Forms.Controls;
    using XLabs.Forms.Controls;
    using Xamarin.Forms;

    /// <summary>
    /// Defines a entry cell
    /// </summary>
    public class EntryCell
        : ViewCell
    {
        /// <summary>
        /// Initializes a new instance of the EntryCell class
        /// </summary>
        public EntryCell()
            : base()
        {
            this.TitleLabel = new Label
            {
                ClassId = "Title",
                VerticalOptions = LayoutOptions.Center
            };

            // The entry is borderless so it blends into the table row next to the title label.
            this.ValueEntry = new App.Platform.Forms.Controls.ExtendedEntry
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HasBorder = false
            };

            // Title and entry sit side by side; the entry fills the remaining width.
            View = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(Device.OnPlatform(15, 15, 0), 0, 0, 0),
                Children =
                {
                    this.TitleLabel,
                    this.ValueEntry
                }
            };
        }

        /// <summary>
        /// Gets or sets the title label
        /// </summary>
        protected Label TitleLabel
        { get; set; }

        /// <summary>
        /// Gets or sets the value entry
        /// </summary>
        public Entry ValueEntry
        { get; set; }

        /// <summary>
        /// Gets or sets the label
        /// </summary>
        public string Label
        {
            // Label, Placeholder and IsPassword hold no state of their own; they read and write
            // the inner controls, so values set in an object initializer apply straight to them.
            get
            {
                return this.TitleLabel.Text;
            }

            set
            {
                this.TitleLabel.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets the placeholder
        /// </summary>
        public string Placeholder
        {
            get
            {
                return this.ValueEntry.Placeholder;
            }

            set
            {
                this.ValueEntry.Placeholder = value;
            }
        }

        /// <summary>
        /// Gets or sets the is password
        /// </summary>
        public bool IsPassword
        {
            get
            {
                return this.ValueEntry.IsPassword;
            }

            set
            {
                this.ValueEntry.IsPassword = value;
            }
        }
    }
}
