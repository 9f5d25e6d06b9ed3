/*
 * Shows a labelled date row in a table and edits it through a hidden platform date picker. Tapping
 * the row copies the current Date into the picker and focuses it, and when the picker loses focus
 * its value is written back into Date. Date is a two-way bindable property, and both local sets
 * and binding updates run through its setter, which refreshes ValueLabel using DateFormat.
 */
using NodaTime;
using Xamarin.Forms;

namespace Member.Base.Cells
{
    public class DatePickerCell : App.Platform.Forms.ViewCell
    {
        public DatePicker datePicker = new DatePicker { IsVisible = false };

        /// <summary>
        /// NodaTime pattern with weekday name, two-digit day, full month name and four-digit year;
        /// it is only applied when Date is set, so change it before then.
        /// </summary>
        public string DateFormat { get; set; } = "dddd dd MMMM yyyy";

        public DatePickerCell ()
        {
            TitleLabel = new Label {
                ClassId = "Title",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start
            };

            ValueLabel = new Label {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            OptionalImage = new Image {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };

            View = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness (Device.OnPlatform (15, 0, 0), 0, 0, 0),
                Children = { TitleLabel, ValueLabel, OptionalImage, datePicker }
            };

            var selectOptionTapGestureRecognizer = new TapGestureRecognizer ();

            selectOptionTapGestureRecognizer.Tapped += (sender, e) => {
                if (Date.HasValue) {
                    // Midnight is added because the picker holds a DateTime, and
                    // ToDateTimeUnspecified gives one with Kind Unspecified.
                    var dt = Date.Value + LocalTime.Midnight;

                    datePicker.Date = dt.ToDateTimeUnspecified();
                }

                datePicker.Focus ();
            };

            datePicker.Unfocused += (sender, e) => {
                // Runs on every focus loss, even when the user changed nothing, so Date then takes
                // whatever the picker currently shows.
                var dt = LocalDateTime.FromDateTime (datePicker.Date);

                Date = dt.Date;
            };

            View.GestureRecognizers.Add (selectOptionTapGestureRecognizer);
        }

        public Label TitleLabel {
            get;
            set;
        }

        public Label ValueLabel {
            get;
            set;
        }

        protected Image OptionalImage {
            get;
            set;
        }

        #region Label

        public string Label {
            get { return TitleLabel.Text; }
            set {
                TitleLabel.Text = value;
            }
        }

        #endregion

        #region Date

        /// <summary>
        /// Bindings call SetValue directly without going through the Date setter, so this callback
        /// passes the new value to that setter to keep ValueLabel in step.
        /// </summary>
        public static readonly BindableProperty DateProperty = BindableProperty.Create ("Date", typeof(LocalDate?), typeof(DatePickerCell), null, BindingMode.TwoWay, validateValue: null, propertyChanged: null, propertyChanging: delegate(BindableObject bindable, object oldValue, object newValue) {
            var cell = (DatePickerCell)bindable;

            cell.Date = (LocalDate?)newValue;

            return;
        }, coerceValue: null, defaultValueCreator: null);

        public LocalDate? Date {
            get { return (LocalDate?)GetValue (DateProperty); }
            set {
                SetValue (DateProperty, value);

                // A null Date leaves ValueLabel showing its previous text; the null format
                // provider makes NodaTime use the current culture.
                if (value.HasValue) {
                    ValueLabel.Text = value.Value.ToString (DateFormat, null);
                }
            }
        }

        #endregion
    }
}
