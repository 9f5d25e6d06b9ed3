/*
 * Shows a week of occurrences as a list grouped by local day, with a period selector above it and
 * a toolbar below it. A week change, a tap on today, a change of linked client or service
 * category, and each appearance of the page call LoadPageAsync. That method builds a request from
 * the selected week and the resolved globals, starts the index call and keeps its task in
 * occurrencesTask. UpdateTableViewFromTaskResult awaits that shared task to fill or hide the list.
 * After an occurrence action, the cached response is patched and drawn again without a new fetch.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using App.Platform;
using App.Platform.Forms.Controls;
using App.Platform.Forms.Pages;
using App.Platform.Utils;
using Member.Base;
using Member.Base.Api;
using Member.Base.Api.Controllers.Schedule;
using Member.Base.Api.Models.Serialize.MobileApplicationSection;
using Member.Base.Cells;
using Member.Base.Commands;
using Member.Base.Headers;
using Member.Base.Headers.GroupingCollections;
using Member.Base.Views;
using Member.Base.Views.BottomToolbars;
using Member.Base.Views.Schedule;
using NodaTime;
using Xamarin.Forms;
using XLabs.Ioc;
using ListView = App.Platform.Forms.Controls.ListView;
using Client = Member.Base.Api.Models.Serialize.Client.Index;
using Index = Member.Base.Api.Models.Serialize.Occurrence.Index;
using Occurrence = Member.Base.Api.Models.Serialize.Occurrence;
using OccurrencesIndex = Member.Base.Api.Models.Occurrences.Index;

#endregion

namespace Member.Base.Pages.Schedule {
    /// <summary>
    /// Subclasses shape the page through LoadScheduleDefaults, SetupBottomBar, SetupTopBar,
    /// PrepareRequestMessageAsync, ShouldShowNoOccurrencesLabel and UpdateScheduleOccurrence.
    /// </summary>
    public abstract class BaseSchedulePage : AsyncStarredListViewPage<OccurrenceCell> {
        protected PeriodView PeriodView { get; set; }
        protected Label NoOccurrencesLabel { get; set; }
        /// <summary>
        /// Holds the latest index call, and both renders and patches await it, so LoadPageAsync
        /// must set it before either runs. Awaiting the finished task returns the same response
        /// object, so a list replaced in UpdateScheduleOccurrence stays for later renders.
        /// </summary>
        protected Task<OccurrencesIndex.Response> occurrencesTask;
        /// <summary>
        /// One instance serves every row, and ActionViewForModel rebinds it to the row's model on
        /// each request.
        /// </summary>
        protected ActionView<Index> OccurrenceActionView = new ActionView<Index>();
        public long? ServiceId { get; set; }
        public View BottomBar { get; set; }

        protected override void SetupUI() {
            base.SetupUI();
            LoadScheduleDefaults();
        }

        protected override void SetupControls() {
            base.SetupControls();
            ToolbarLocationsButton = GetToolbarLocationsButton(false);
        }

        protected override void SetupLayout() {
            base.SetupLayout();
            ClassId = "SchedulePage";
            // OnAppearing calls UpdateTitleLabelText through an "as LinkedClientsBottomToolbar"
            // cast, so that call only works if the view returned here is of that type.
            BottomBar = SetupBottomBar();
            Content = new StackLayout {
                Children = { SetupTopBar(), SetupListView(), BottomBar }
            };
        }

        /// <summary>
        /// To be overridden by subclasses as needed
        /// </summary>
        protected virtual void LoadScheduleDefaults() {}

        /// <summary>
        /// To be overridden by subclasses as needed. The returned view is stored in the BottomBar property
        /// </summary>
        protected virtual View SetupBottomBar() {
            return
                new ServiceCategoryAndLinkedClientsBottomToolbar(Section.Timetable) {
                    OnBookingClientChanged = SwitchScheduleToLinkedClient,
                    OnServiceCategoryChanged = SwitchScheduleToServiceCategory
                };
        }

        protected virtual View SetupTopBar() {
            PeriodView = new PeriodView();
            // The task returned by LoadPageAsync is dropped here, so the handler does not wait for
            // the reload.
            PeriodView.CurrentWeekChanged += (sender, week) => {
                LoadPageAsync();
            };
            PeriodView.TodayClicked += (sender) => {
                LoadPageAsync();
            };
            return PeriodView;
        }

        protected View SetupListView() {
            ListView = new ListView {
                GroupHeaderHeight = 25,
                ItemTemplate = new DataTemplate(typeof(OccurrenceCell)),
                HasUnevenRows = true,
                IsGroupingEnabled = true,
                GroupHeaderTemplate = new DataTemplate(typeof(TextHeader))
            };
            // Items are expected to be Index models, because the cast reads Id to choose the
            // OccurrencePage that is pushed.
            ListView.ActionViewTapped += (model) => {
                new PushNavigationCommand<OccurrencePage>(Navigation, page => { page.ModelId = (model as Index).Id; })
                    .Execute(null);
            };
            OccurrenceActionView.ActionRequested += OnOccurrenceAction;
            ListView.ActionViewForModel = (model) => {
                OccurrenceActionView.UpdateView(model as Index);
                return OccurrenceActionView;
            };
            // It starts running but hidden: LoadPageAsync shows it and
            // UpdateTableViewFromTaskResult hides it once the response arrives.
            ActivityIndicator = new ActivityIndicator { IsRunning = true, IsVisible = false };
            NoOccurrencesLabel = new Label { Text = Localization.SchedulePage.NoOccurrencesText, IsVisible = false };
            return new StackLayout {
                StyleId = "Schedule",
                Children = { ListView, ActivityIndicator, NoOccurrencesLabel }
            };
        }

        /// <summary>
        /// These four actions remove the member from an occurrence, and the result becomes the
        /// cancelled flag passed to UpdateScheduleOccurrence.
        /// </summary>
        protected bool IsDestructiveAction(Occurrence.Action action) {
            return action == Occurrence.Action.Cancel || action == Occurrence.Action.Decline
                   || action == Occurrence.Action.LateCancel || action == Occurrence.Action.Leave;
        }

        /// <summary>
        /// Locks the shared action view during the request and unlocks it on both ways out. A late
        /// cancel first needs confirmation, and a refusal rebinds the view and stops before any
        /// request is sent.
        /// </summary>
        protected async void OnOccurrenceAction(Index occurrence, Occurrence.Action action) {
            OccurrenceActionView.Locked = true;
            if(action == Occurrence.Action.LateCancel) {
                var confirm = await DisplayAlert("Warning", Localization.SchedulePage.LateCancelWarning, "OK", "Cancel");
                if(!confirm) {
                    OccurrenceActionView.Locked = false;
                    OccurrenceActionView.UpdateView(occurrence);
                    return;
                }
            }
            var response =
                await new OccurrencesController().PerformActionAsync(occurrence, action,
                    Resolver.Resolve<LinkedClients>().Current);
            if(!response.Success) {
                await
                    DisplayAlert("CAN'T JOIN",
                        "IT APPEARS THAT YOU CANNOT JOIN THIS EVENT. PLEASE CHECK IF YOU HAVE ENOUGH CREDITS AND YOU DON'T PARTICIPATE IN OTHER APPOINTMENTS AT THE SAME TIME.",
                        "OK");
            } else if(action == Occurrence.Action.Book || action == Occurrence.Action.Wait) {
                // Only join and wait actions that succeed count as a successful booking.
                await Resolver.Resolve<RateMe>().EventSuccessfullBooking();
            }
            // The view is unlocked before the list is redrawn, whether the action worked or not.
            OccurrenceActionView.Locked = false;
            // cancelled is true only when a destructive action worked. The base implementation
            // ignores it and only replaces the row.
            await UpdateScheduleOccurrence(occurrence, response.Success && IsDestructiveAction(action));
        }

        /// <summary>
        /// Offers two entries, one for MySchedulePage and one for ClubSchedulePage, each opening
        /// its page in the detail area.
        /// </summary>
        protected async void ShowScheduleTypesPopup() {
            Submenu submenu = new Submenu();
            submenu.Entries.Add(new Submenu.SubmenuItem {
                Title = Resolver.Resolve<Localization>().SchedulePage.MyScheduleTitle,
                Command = new DetailNavigationCommand<MySchedulePage>()
            });
            submenu.Entries.Add(new Submenu.SubmenuItem {
                Title = Resolver.Resolve<Localization>().SchedulePage.ClubScheduleTitle,
                Command = new DetailNavigationCommand<ClubSchedulePage>()
            });
            await submenu.ShowAsync();
        }

        protected void SwitchScheduleToLinkedClient(Client client) {
            // The client argument is not read: the reload picks up the current linked client
            // through PrepareRequestMessageAsync.
            LoadPageAsync().ContinueWith(result => {});
        }

        protected void SwitchScheduleToServiceCategory() {
            // Title becomes null when no service category is current.
            Title = Resolver.Resolve<ServiceCategories>().Current?.NameInMemberApp;
            LoadPageAsync().ContinueWith(result => {});
        }

        protected virtual Task<OccurrencesIndex.Request> PrepareRequestMessageAsync() {
            // The window covers the selected week, from its first day at midnight up to the same
            // time a week later.
            var since = PeriodView.CurrentWeek.AtMidnight().ToUtc().ToInstant();
            var till = PeriodView.CurrentWeek.PlusWeeks(1).AtMidnight().ToUtc().ToInstant();
            // Days already gone are cut off. For example, if the week starts Monday and today is
            // Wednesday, since moves to Wednesday midnight while till stays at next Monday
            // midnight.
            if(since < Resolver.Resolve<Clock>().Today.AtMidnight().ToUtc().ToInstant()) {
                since = Resolver.Resolve<Clock>().Today.AtMidnight().ToUtc().ToInstant();
            }
            var request = new OccurrencesIndex.Request {
                UnifiedFilters = new OccurrencesIndex.Request.UnifiedFiltersHash {
                    Since = since,
                    Till = till,
                    ServiceId = ServiceId,
                    Starred = ShowStarred,
                    VisibleOnSchedule = true,
                    ServiceCategoryId = Resolver.Resolve<ServiceCategories>().Current?.Id,
                    LocationId = Resolver.Resolve<Locations>().Current.Id
                },
                ClientId = Resolver.Resolve<LinkedClients>().Current.Id
            };
            // The request is built synchronously and wrapped in a finished task, so overrides can
            // do async work.
            return Task.FromResult(request);
        }

        protected override void OnAppearing() {
            base.OnAppearing();
            UpdateView();
            (BottomBar as LinkedClientsBottomToolbar).UpdateTitleLabelText();
            // The list reloads every time the page appears, so changes made on other pages show up
            // here.
            LoadPageAsync().ContinueWith(result => {});
        }

        /// <summary>
        /// Fetches the Occurrence objects from the cached results, then replaces the given Occurrence 
        /// with its updated version and refreshes the list
        /// </summary>
        protected virtual async Task UpdateScheduleOccurrence(Index occurrence, bool cancelled) {
            // The row with the same Id is removed and the given occurrence is added at the end.
            // Its position does not matter because every render sorts again.
            var response = await occurrencesTask;
            response.Occurrences =
                response.Occurrences.Where(o => o.Id != occurrence.Id)
                    .ToList()
                    .Concat(new List<Index> {occurrence})
                    .ToList();
            await UpdateTableViewFromTaskResult();
        }

        protected override async Task LoadPageAsync() {
            ListView.IsVisible = false;
            NoOccurrencesLabel.IsVisible = false;
            ActivityIndicator.IsVisible = true;
            // The request is awaited first, and the index task is then stored without awaiting so
            // later patches can reuse its response.
            occurrencesTask = new OccurrencesController().IndexAsync(await PrepareRequestMessageAsync());
            await UpdateTableViewFromTaskResult();
        }

        protected virtual bool ShouldShowNoOccurrencesLabel() {
            return false;
        }

        protected async Task UpdateTableViewFromTaskResult() {
            var response = await occurrencesTask;
            ActivityIndicator.IsVisible = false;
            if(response.Occurrences.Count > 0) {
                ListView.IsVisible = true;
                NoOccurrencesLabel.IsVisible = false;

                ListView.ItemsSource =
                    response.Occurrences.OrderBy(o => o.OccursAt + "." + o.Id)
                        .GroupBy(occurrence => occurrence.OccursAt.ToLocal().Date)
                        .Select(grouping => new Day<Index>(grouping.Key, grouping));
            } else {
                ListView.IsVisible = false;
                // When there are no results the list is hidden, and the label shows only if a
                // subclass returns true.
                NoOccurrencesLabel.IsVisible = ShouldShowNoOccurrencesLabel();
            }
        }
    }
}
