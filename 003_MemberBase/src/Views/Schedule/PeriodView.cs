/*
 * Shows a week navigator in which previous and next buttons step the displayed week by one, a
 * label shows the week's start date, and a today button jumps back to the current week. The week
 * is kept as the Monday of an ISO week. Setting CurrentWeek always refreshes the label and the
 * previous button. Advance and GetToToday also raise CurrentWeekChanged or TodayClicked for
 * listeners.
 */
using System;
using NodaTime.Calendars;
using App.Platform;
using App.Platform.Ioc.SimpleAdvancedInjector;
using NodaTime;
using Xamarin.Forms;
using XLabs.Ioc;
using XLabs.Platform.Device;

namespace Member.Base.Views.Schedule
{
    /// <summary>
    /// Displays a section of text that navigates the schedule to another week.
    /// </summary>
    public class PeriodView : StackLayout
    {
        protected Button PreviousButton;
        protected Button NextButton;
        protected Label DateLabel;

        protected LocalDate currentWeek;

        public PeriodView()
        {
            // This default only lasts until the end of the constructor, which replaces it with
            // this week's Monday once the controls exist.
            currentWeek = new LocalDate();

            PreviousButton = new Button
            {
                CommandParameter = -1,
                StyleId = "PreviousPeriod"
            };
            NextButton = new Button
            {
                CommandParameter = 1,
                StyleId = "NextPeriod"
            };
            DateLabel = new Label
            {
                StyleId = "Next"
            };
            // Empty handlers are attached so Advance and GetToToday can raise the events without a
            // null check.
            CurrentWeekChanged = (c, e) => { };
            TodayClicked = c => { };

            Orientation = StackOrientation.Horizontal;
            VerticalOptions = LayoutOptions.Center;

            // Controls must be built and added before CurrentWeek is set below, because its setter
            // writes to DateLabel and PreviousButton.
            SetupControls();

            var now = Resolver.Resolve<Clock>().Today;
            // Takes today's ISO week-year and week number and builds that week's Monday, so a day
            // early in January can map to a Monday in the previous December.
            CurrentWeek = LocalDate.FromWeekYearWeekAndDay(WeekYearRules.Iso.GetWeekYear(now), WeekYearRules.Iso.GetWeekOfWeekYear(now), IsoDayOfWeek.Monday);
        }

        /// <summary>
        /// An action with the parameter of the current week.
        /// </summary>
        public event Action<PeriodView, LocalDate> CurrentWeekChanged;
        public event Action<PeriodView> TodayClicked;

        /// <summary>
        /// The current week this weekPeriod is displaying.
        /// </summary>
        public LocalDate CurrentWeek
        {
            get
            {
                return currentWeek;
            }
            set
            {
                currentWeek = value;
                UpdateView();
            }
        }

        /// <summary>
        /// Adds the two buttons, the week label and the today button to the stack layout.
        /// </summary>
        protected virtual void SetupControls()
        {
            Children.Add(PreviousButton);
            Children.Add(DateLabel);
            Children.Add(NextButton);

            // Both buttons share Advance; the week step comes from each button's CommandParameter,
            // -1 or 1.
            PreviousButton.Command = new Command<int>(Advance);
            NextButton.Command = new Command<int>(Advance);
            Children.Add(
                                new Button
                                {
                                    Command = new Command(GetToToday),
                                    Text = Resolver.Resolve<Localization>().SchedulePage.TodayButtonText,
                                    StyleId = "Today"
                                }
                               );
        }

        /// <summary>
        /// Adds an amount of weeks to the currentWeek
        /// </summary>
        /// <param name="weeks">Amount of weeks</param>
        protected void Advance(int weeks)
        {
            // PlusWeeks moves the date seven days per week, and the setter refreshes the view
            // before listeners receive the new value.
            CurrentWeek = CurrentWeek.PlusWeeks(weeks);

            CurrentWeekChanged(this, CurrentWeek);
        }

        protected void GetToToday()
        {
            var now = Resolver.Resolve<Clock>().Today;
            CurrentWeek = LocalDate.FromWeekYearWeekAndDay(WeekYearRules.Iso.GetWeekYear(now), WeekYearRules.Iso.GetWeekOfWeekYear(now), IsoDayOfWeek.Monday);

            // TodayClicked is raised instead of CurrentWeekChanged, so listeners that follow only
            // week changes are not told about this jump.
            TodayClicked(this);
        }

        /// <summary>
        /// Updates the weekOfLabel and the visibility of the PreviousButton.
        /// </summary>
        protected void UpdateView()
        {
            // The Monday is formatted as day/month/year and inserted into the localized WeekOfText
            // template.
            DateLabel.Text = string.Format(Resolver.Resolve<Localization>().SchedulePage.WeekOfText,
                                            CurrentWeek.ToString("dd/MM/yyyy", null));

            // Because CurrentWeek is a Monday, any week starting on or before today, including the
            // current week, hides the previous button, so the user cannot page back past the
            // present week; ClassId "Today" marks that state.
            if (CurrentWeek <= Resolver.Resolve<Clock>().Today)
            {
                ClassId = "Today";
                PreviousButton.IsVisible = false;
            }
            else
            {
                ClassId = string.Empty;
                PreviousButton.IsVisible = true;
            }
        }
    }
}
