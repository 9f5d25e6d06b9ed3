/*
 * Displays the signed-in client's next scheduled occurrence within the coming 4320 hours (180
 * days), using four panels: occurrence, no bookings, loading and failed. LoadNextOccurrence hides
 * every panel, shows the loader, asks for one occurrence and then shows whichever panel matches
 * the result. Swiping the occurrence panel calls setupView for a shared ActionView. A chosen
 * action goes to PerformAction, which may ask for confirmation, calls the API and reloads. Alerts
 * and relayout go through parentPage, which only the ContentPage constructor assigns. Tapping the
 * no-bookings hint runs ClickHereToMakeBookingAction, which opens the club schedule by default.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using App.Platform.Ioc.SimpleAdvancedInjector;
using Member.Base.Api.Controllers.Schedule;
using Member.Base.Api.Models.Occurrences.Index;
using Member.Base.Api.Models.Serialize.Occurrence;
using Xamarin.Forms;
using Member.Base.Commands;
using XLabs.Ioc;
using Member.Base.Pages.Schedule;
using App.Platform;
using App.Platform.Utils;

namespace Member.Base.Views
{
    public class HomePageOccurrenceView : StackLayout
    {
        /// <summary>
        /// Null while loading and when nothing is found; setupView reads it to decide what the
        /// swipe reveals.
        /// </summary>
        protected Api.Models.Serialize.Occurrence.Index NextOccurrence;
        protected Label DateLabel;
        protected Label ServiceLabel;
        protected Label LocationLabel;
        /// <summary>
        /// One instance is reused for every swipe; Locked is held while an action runs.
        /// </summary>
        protected Schedule.ActionView<Api.Models.Serialize.Occurrence.Index> ActionView;
        protected ContentPage parentPage;

        protected App.Platform.Forms.SwipeToView NextOccurrenceLayout { get; set; }

        protected StackLayout NoNextOccurrenceLayout { get; set; }

        protected StackLayout LoadingOccurrenceLayout { get; set; }

        protected StackLayout FailedToLoadLayout { get; set; }

        /// <summary>
        /// Replaceable tap handler for the hint; set to goToClubSchedule by the constructor, and
        /// when null the tap does nothing.
        /// </summary>
        public System.Action ClickHereToMakeBookingAction { get; set; }

        /// <summary>
        /// Handler for ActionView.ActionRequested; it is async void because event handlers return
        /// nothing.
        /// </summary>
        protected async void PerformAction(Api.Models.Serialize.Occurrence.Index occurrence, Api.Models.Serialize.Occurrence.Action action)
        {
            // Locking and dismissing happen before any await; the decline path undoes them, and
            // otherwise the reload at the end replaces the shown occurrence.
            ActionView.Locked = true;
            NextOccurrenceLayout.DismissActionView();

            // Late cancels need confirmation; declining unlocks, redraws the same occurrence and
            // sends no request.
            if (action == Api.Models.Serialize.Occurrence.Action.LateCancel)
            {
                var answer = await parentPage.DisplayAlert("Warning", Resolver.Resolve<Localization>().SchedulePage.LateCancelWarning, "OK", "Cancel");
                if (!answer)
                {
                    ActionView.Locked = false;
                    ActionView.UpdateView(occurrence);
                    return;
                }
            }

            Member.Base.Api.Controllers.Schedule.OccurrencesController.ActionResponse response = await new OccurrencesController().PerformActionAsync(occurrence, action, null);

            // Failure only adds an alert; both outcomes unlock the view and reload the next
            // occurrence.
            if (!response.Success)
            {
                await parentPage.DisplayAlert("CAN'T JOIN", "IT APPEARS THAT YOU CANNOT JOIN THIS EVENT. PLEASE CHECK IF YOU HAVE ENOUGH CREDITS AND YOU DON'T PARTICIPATE IN OTHER APPOINTMENTS AT THE SAME TIME.", "OK");
            }

            ActionView.Locked = false;

            // switch to next event
            await LoadNextOccurrence();
        }

        public async Task LoadNextOccurrence()
        {
            // Every result panel is hidden and the loader is shown, so exactly one panel is
            // visible once loading ends.
            NoNextOccurrenceLayout.IsVisible = false;
            NextOccurrenceLayout.IsVisible = false;
            FailedToLoadLayout.IsVisible = false;
            LoadingOccurrenceLayout.IsVisible = true;

            // Cleared so a swipe during loading gets the empty placeholder from setupView.
            NextOccurrence = null;

            // Count 1 from Start 0 asks for at most one occurrence; the window runs from now to
            // now plus 4320 hours, and the client id is sent both as a filter and at the top
            // level.
            Api.Models.Occurrences.Index.Response response = await new Member.Base.Api.Controllers.Schedule.OccurrencesController().IndexAsync(new Member.Base.Api.Models.Occurrences.Index.Request
                {
                Limit = new Member.Base.Api.Models.Occurrences.Index.Request.LimitHash
                {
                    Count = 1,
                    Start = 0
                },
                UnifiedFilters = new Api.Models.Occurrences.Index.Request.UnifiedFiltersHash
                {
                    ClientId = Resolver.Resolve<Api.Session>().CurrentUser.Id,
                    Since = Resolver.Resolve<Clock>().Now,
                    Till = Resolver.Resolve<Clock>().Now.Plus(NodaTime.Duration.FromHours(4320)),
                    VisibleOnSchedule = true
                },
                ClientId = Resolver.Resolve<Api.Session>().CurrentUser.Id
                });

            // A null list counts as a failed load, while an empty list means no upcoming bookings.
            if (response.Occurrences != null)
            {
                NextOccurrence = response.Occurrences.FirstOrDefault();
                if (NextOccurrence != null)
                {
                    // Shown in local time as weekday name, two-digit day and month, year and
                    // 24-hour time.
                    DateLabel.Text = NextOccurrence.OccursAt.ToLocal().ToString("dddd, dd MM yyyy, HH:mm", null);
                    ServiceLabel.Text = NextOccurrence.ServiceTitle;
                    // Equal names show once; otherwise, for example, "Main" and "Studio 2" become
                    // "Main (Studio 2)".
                    LocationLabel.Text = NextOccurrence.LocationName == NextOccurrence.SubLocationName ? NextOccurrence.LocationName : string.Format("{0} ({1})", NextOccurrence.LocationName, NextOccurrence.SubLocationName);

                    NextOccurrenceLayout.IsVisible = true;
                }
                else
                {
                    NoNextOccurrenceLayout.IsVisible = true;
                }
            }
            else
            {
                FailedToLoadLayout.IsVisible = true;
            }

            LoadingOccurrenceLayout.IsVisible = false;

            // Panel visibility changed, so a RelativeLayout page is forced to lay out again.
            if (parentPage.Content is RelativeLayout)
                (parentPage.Content as RelativeLayout).ForceLayout();
        }

        private static void goToClubSchedule()
        {
            (new DetailNavigationCommand<ClubSchedulePage>()).Execute(null);
        }

        private static void nothingLoaded()
        {
            
        }

        /// <summary>
        /// Builds all four panels hidden; LoadNextOccurrence decides which one to show.
        /// </summary>
        public HomePageOccurrenceView()
        {
            DateLabel = new Label { ClassId = "Day" };
            ServiceLabel = new Label { ClassId = "Title" };
            LocationLabel = new Label { ClassId = "Subtitle" };
            ActionView = new Schedule.ActionView<Api.Models.Serialize.Occurrence.Index>();
            ActionView.ActionRequested += PerformAction;
            NextOccurrenceLayout = new App.Platform.Forms.SwipeToView(new StackLayout { Children = { DateLabel, ServiceLabel, LocationLabel } })
            {
                // The swipe view calls setupView to get the actions it reveals.
                GetActionsView = setupView,
                IsVisible = false,
            };
            var makeBooking = new Label { Text = "CLICK HERE TO MAKE A BOOKING", ClassId = "Hint" };
            var makeBookingTap = new TapGestureRecognizer();
            makeBookingTap.Tapped += clickOnClickHereToMakeBooking;
            makeBooking.GestureRecognizers.Add(makeBookingTap);
            NoNextOccurrenceLayout = new StackLayout { IsVisible = false, Children = { new Label { Text = "YOU HAVE NO UPCOMING BOOKINGS", ClassId = "Message" }, makeBooking } };
            LoadingOccurrenceLayout = new StackLayout { IsVisible = false, Children = { new ActivityIndicator { IsRunning = true } } };
            FailedToLoadLayout = new StackLayout { IsVisible = false, Children = { new Label { Text = "FAILED TO LOAD YOUR NEXT BOOKING", ClassId = "Message" } } };
            ClickHereToMakeBookingAction = goToClubSchedule;
            Children.Add(NextOccurrenceLayout);
            Children.Add(NoNextOccurrenceLayout);
            Children.Add(LoadingOccurrenceLayout);
            Children.Add(FailedToLoadLayout);
        }

        public HomePageOccurrenceView(ContentPage parentPage) : this()
        {
            this.parentPage = parentPage;
        }

        /// <summary>
        /// Returns an empty ContentView when there is no occurrence, otherwise the shared
        /// ActionView refreshed with the current occurrence.
        /// </summary>
        private View setupView()
        {
            if (NextOccurrence == null)
            {
                return new ContentView();
            }

            ActionView.UpdateView(NextOccurrence);

            return ActionView;
        }

        private void clickOnClickHereToMakeBooking(Object sender, EventArgs e)
        {
            if (ClickHereToMakeBookingAction != null)
            {
                ClickHereToMakeBookingAction();
            }
        }

        private async void handleBookingAction()
        {
            await LoadNextOccurrence();
        }
    }
}
