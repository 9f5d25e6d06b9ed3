/*
 * Builds a list cell for one scheduled occurrence. The constructor lays out time, title, trainer
 * and spaces labels inside a swipeable view whose action view comes from the parent list.
 * OnModelUpdated then fills those labels from the occurrence model and picks a style and class id
 * from the occurrence's state.
 */
using App.Platform.Forms;
using Xamarin.Forms;
using Member.Base.Api.Models.Serialize.Occurrence;
using Member.Base.Api.Models.Serialize.Service;
using App.Platform.Utils;
using XLabs.Ioc;

namespace Member.Base.Cells
{
    /// <summary>
    /// Creates a view cell containing contents
    /// </summary>
    public class OccurrenceCell : App.Platform.Forms.ViewCell
    {
        protected Label TimeLabel;
        protected Label ServiceTitleLabel;
        protected Label LocationLabel;
        protected Label SpacesLabel;

        /// <summary>
        /// Initializes a new instance of the <see cref="OccurrenceCell"/> class. Sets the cell's view to a swipeable contents view.
        /// </summary>
        public OccurrenceCell()
            : base()
        {
            TimeLabel = new Label
            {
                StyleId = "Time",
            };
            ServiceTitleLabel = new Label
            {
                StyleId = "ServiceTitle"
            };
            LocationLabel = new Label
            {
                StyleId = "Location"
            };
            SpacesLabel = new Label
            {
                StyleId = "Spaces"
            };

            var contents = new StackLayout
            {
                Children =
                {
                    TimeLabel,
                    new StackLayout
                    {
                        StyleId = "Description",
                        Children =
                        {
                            ServiceTitleLabel,
                            LocationLabel
                        }
                    },
                    SpacesLabel
                },
                StyleId = "Contents"
            };

            // Both swipe callbacks cast Parent to the platform ListView when they run, so the cell
            // must sit inside that list type; each passes the current Model so the list supplies
            // the action view and handles taps.
            View = new SwipeToView(contents)
            {
                GetActionsView = () => ((App.Platform.Forms.Controls.ListView)Parent).ActionViewForModel(Model),
                ActionViewTapped = () => ((App.Platform.Forms.Controls.ListView)Parent).TriggerActionViewTapped(Model)
            };
        }

        /// <summary>
        /// Called when a property of the cell changes.
        /// </summary>
        /// <param name="propertyName"></param>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Updates the cell with the model
        /// </summary>
        /// <param name="model"></param>
        protected override void OnModelUpdated(object model)
        {
            base.OnModelUpdated(model);
            // The model must be an occurrence Index; any other type gives null here and the member
            // reads below would throw.
            var occurrence = model as Api.Models.Serialize.Occurrence.Index;

            // The sub-location is shown in brackets only when it differs, e.g. "Gym" and "Studio
            // 2" give "Gym (Studio 2)", while "Gym" twice gives just "Gym".
            var location = occurrence.LocationName == occurrence.SubLocationName ?
                occurrence.LocationName
                :
                $"{occurrence.LocationName} ({occurrence.SubLocationName})";

            // The start time is converted with ToLocal before being formatted as 24-hour hours and
            // minutes.
            TimeLabel.Text = occurrence.OccursAt.ToLocal().ToString("HH:mm", null);
            ServiceTitleLabel.Text = occurrence.ServiceTitle;
            ServiceTitleLabel.Text += " at " + location;
            // LocationLabel carries the trainer's name; the location is already appended to the
            // title line above.
            LocationLabel.Text = occurrence.TrainerName;
            // Free spaces are group size minus attendees, e.g. 12 and 9 give "3 empty" over
            // "spaces".
            SpacesLabel.Text = $"{occurrence.ServiceGroupSize - occurrence.AttendedClientsCount} empty\nspaces";

            // The plain style is set first, so an occurrence matching none of the states below
            // gets the default look.
            View.StyleId = StyleId = "Occurrence Cell";

            // The checks run in order and each match overwrites the one before, so the last true
            // one wins: a past occurrence always shows as Past, and Waiting outranks Requested,
            // Joined, Readonly and Full.
            if (occurrence.ServiceGroupSize <= occurrence.AttendedClientsCount)
            {
                ClassId = "Full";
                View.StyleId = StyleId = "Full Occurrence Cell";
            }

            if (occurrence.IsReadonly)
            {
                ClassId = "Readonly";
                View.StyleId = StyleId = "Readonly Occurrence Cell";
            }

            if (occurrence.IsJoined)
            {
                ClassId = "Joined";
                View.StyleId = StyleId = "Joined Occurrence Cell";
            }

            if (occurrence.IsRequested)
            {
                ClassId = "Requested";
                View.StyleId = StyleId = "Requested Occurrence Cell";
            }

            if (occurrence.IsWaiting)
            {
                ClassId = "Waiting";
                View.StyleId = StyleId = "Waiting Occurrence Cell";
                // For a waiting-list entry the spaces text becomes the queue position, e.g. "#2 on
                // wait" over "list".
                SpacesLabel.Text = $"#{occurrence.PositionOnWaitingList} on wait\nlist";
            }

            // Past is judged against the current time of the shared Clock resolved from the
            // container.
            if (occurrence.OccursAt < Resolver.Resolve<App.Platform.Clock>().Now)
            {
                ClassId = "Past";
                View.StyleId = StyleId = "Past Occurrence Cell";
            }
        }
    }
}
