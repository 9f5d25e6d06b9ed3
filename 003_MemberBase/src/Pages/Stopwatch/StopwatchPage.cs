/*
 * Drives a lap stopwatch screen. LapButtons actions forward start, stop, split and reset to a
 * StopwatchSession, and the session's callbacks refresh the timer field, lap list and button
 * states on the main thread. The Stopwatch and session are created in SetupLayout, so the button
 * actions work only after layout has run. The countdown setting is reloaded each time the page
 * appears.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using App.Platform.Forms.Pages;
using App.Platform.Forms.Pages.Documents;
using App.Platform.Utils;
using App.Platform.Forms.Controls;
using App.Platform.Api;
using App.Platform;
using App.Platform.Commands;
using App.Platform.Forms;
using Member.Base.Api.Controllers;
using Member.Base.Api.Controllers.Media;
using Member.Base.Api.Models;
using Member.Base.Api.Models.Serialize.Announcement;
using Member.Base.Api.Controllers.Stats;
using Member.Base.Api.Models.Announcements.Show;
using Member.Base.Commands;
using Member.Base.Cells;
using Member.Base.Api.Models.Serialize;
using Member.Base.Api.Controllers.Media;
using Member.Base.Pages;
using Member.Base.Stopwatch;
using App.Platform.Media.Audio;
using Member.Base.Models.Settings;
using Member.Base.Pages.Menu;
using App.Platform.Ioc.SimpleAdvancedInjector;
using XLabs.Ioc;

namespace Member.Base.Pages.Stopwatch {
	[Provides(typeof(StopwatchPage))]
	public class StopwatchPage : ContentPage {
		public StopwatchPage() : base() { }

		public LapTimerField LapTimerField { get; set; }

		public LapButtons LapButtons { get; set; }

		public Label DescriptionLabel { get; set; }

		public Xamarin.Forms.ListView LapList { get; set; }

		protected Member.Base.Stopwatch.Stopwatch Stopwatch { get; set; }
		protected Member.Base.Stopwatch.Stopwatch.StopwatchSession Session { get; set; }

		protected override void SetupUI() {
			base.SetupUI();

			Title = Localization.StopwatchPage.Title;
		}

		protected override void SetupControls() {
			base.SetupControls();

			LapTimerField = new LapTimerField();

			DescriptionLabel = new Label {
				Text = Localization.StopwatchPage.Description,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
				StyleId = "DescriptionLabel"
			};

			LapButtons = new LapButtons {
				VerticalOptions = LayoutOptions.End
			};
			LapButtons.StartAction = () => {
				ReportAction("Stopwatch Start");
				DescriptionLabel.IsVisible = false;
				LapList.IsVisible = true;
				LapButtons.HugeStartButton.IsVisible = false;
				// The preparation countdown runs only on a start from the reset state with the
				// countdown enabled; otherwise the session starts directly.
				if (Stopwatch.PreparationCountdownOn && Session.IsReseted) {
					Session.Prepare();
				} else {
					Session.Start();
				}
			};
			// Restores the idle screen: the description and large start button are shown again,
			// the small start and reset buttons and the lap list are hidden, and then the session
			// is reset.
			LapButtons.ResetAction = () => {
				ReportAction("Stopwatch Reset");
				DescriptionLabel.IsVisible = true;
				LapList.IsVisible = false;
				LapButtons.HugeStartButton.IsVisible = true;
				LapButtons.StartButton.IsVisible = false;
				LapButtons.ResetButton.IsVisible = false;
				Session.Reset();
			};
			LapButtons.StopAction = () => {
				ReportAction("Stopwatch Stop");
				Session.Stop();
			};
			LapButtons.SplitAction = () => {
				ReportAction("Stopwatch Split");
				Session.Split();
			};

			LapList = new App.Platform.Forms.Controls.ListView() {
				IsVisible = false,
				SeparatorVisibility = Xamarin.Forms.SeparatorVisibility.None
			};
			LapList.ItemTemplate = new DataTemplate(typeof(LapCell));
		}

		protected override void SetupLayout() {
			base.SetupLayout();

			Content = new StackLayout {
				Children = {
					LapTimerField,
					DescriptionLabel,
					LapList,
					LapButtons
				}
			};

			Stopwatch = new Member.Base.Stopwatch.Stopwatch();
			Session = new Member.Base.Stopwatch.Stopwatch.StopwatchSession(Stopwatch);
			Session.ChangedWithSplit = SessionChanged;
			Session.StateChanged = SessionStatusChanged;
			// These callbacks are how the session reaches the page; the two that touch controls
			// marshal their work to the main thread.
			Session.OnPrepareDone = SessionPrepareDone;

			LapTimerField.SettingsButton.Command = new PushNavigationCommand<StopwatchSettingsPage>(Navigation);
		}

		protected void SessionChanged(Member.Base.Stopwatch.Session session, bool withSplit) {
			// ClassId is set on the calling thread before the main-thread block. "Prepare" applies
			// while preparation is unfinished, "Running" once it is finished and the session runs,
			// and any other state leaves it unchanged.
			if (!session.PrepareStateFinished) {
				ClassId = "Prepare";
			} else if (session.State == Member.Base.Stopwatch.Session.StopwatchSessionState.Running) {
				ClassId = "Running";
			}

			Device.BeginInvokeOnMainThread(() => {
				// The tick sound plays only while running with PrepareTime strictly between 0 and
				// 4: a value of 3 plays it, while 0 or 4 do not.
				if (session.State == Member.Base.Stopwatch.Session.StopwatchSessionState.Running && Session.PrepareTime > 0 && Session.PrepareTime < 4) {
					Resolver.Resolve<ISoundPlayer>().PlayResourceAsync("Sounds/Seconds.mp3");
				}
				LapTimerField.UpdateTime(Session);

				// The lap list is rebuilt from a snapshot array only on a split, then scrolled to
				// the newest lap; with no laps the scroll is skipped.
				if (withSplit) {
					LapList.ItemsSource = Session.Laps.ToArray();

					if (Session.Laps.Count > 0) {
						LapList.ScrollTo(Session.Laps.Last(), ScrollToPosition.End, true);
					}
				}
			});
		}

		protected void SessionStatusChanged(Member.Base.Stopwatch.Session session) {
			Device.BeginInvokeOnMainThread(() => { 
				var localSession = session as Member.Base.Stopwatch.Stopwatch.StopwatchSession;
				LapButtons.SetState(localSession.State, localSession.PrepareStateFinished);

				LapList.ItemsSource = localSession.Laps.ToArray();
			});
		}

		protected void SessionPrepareDone() {
			Resolver.Resolve<ISoundPlayer>().PlayResourceAsync("Sounds/Start.mp3");
		}
			
		protected override void OnAppearing() {
			base.OnAppearing();

			// The setting is applied in a continuation, so a start tapped before it completes uses
			// the previous value. task.Result throws if loading failed.
			Models.Settings.Stopwatch.Instance().ContinueWith((task) => {
				Stopwatch.PreparationCountdownOn = task.Result.Countdown;
			});
		}

		public void OnBackClick() {
			ReportAction("Stopwatch Back");
			// Stop runs before Reset, leaving the session reset when the page is left.
			Session.Stop();
			Session.Reset();
			Resolver.Resolve<ISoundPlayer>().PlayResourceAsync("Sounds/ButtonClick.wav");
		}
	}
}
