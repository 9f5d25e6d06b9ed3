/*
 * Shows a horizontal row of stopwatch buttons whose visibility follows the session state, and
 * passes clicks on to actions the owner assigns. At construction only the large START button is
 * visible. SetState shows START and RESET when the session is stopped or paused, and SPLIT and
 * STOP when it is running. It also sets whether SPLIT is enabled. Each click plays a click sound
 * through the resolved ISoundPlayer and then invokes its action. If that action is unset, the
 * click does nothing and plays no sound.
 */
using System;
using static Member.Base.Stopwatch.Session;
using App.Platform.Media.Audio;
using XLabs.Ioc;
using Xamarin.Forms;

namespace Member.Base.Pages.Stopwatch
{
	public class LapButtons : StackLayout
	{
		public LapButtons ()
		{	
			Orientation = StackOrientation.Horizontal;

			// Create LARGE START button
			HugeStartButton = new Button {
				Text = "START",
				StyleId = "HugeStartButton",
				Command = new Command (OnStartClick),
				ClassId = "DLLVioletButton",
				IsVisible = true,
			};

			// Create START button
			StartButton = new Button {
				Text = "START",
				Command = new Command (OnStartClick),
				ClassId = "DLLGrayButton",
				IsVisible = false
			};

			// Create RESET button
			ResetButton = new Button {
				Text = "RESET",
				Command = new Command (OnResetClick),
				ClassId = "DLLGrayButton",
				IsVisible = false
			};

			// Create STOP button
			StopButton = new Button {
				Text = "STOP",
				Command = new Command (OnStopClick),
				ClassId = "DLLGrayButton",
				IsVisible = false
			};

			// Create SPLIT button
			SplitButton = new Button {
				Text = "SPLIT",
				Command = new Command (OnSplitClick),
				ClassId = "DLLGrayButton",
				IsVisible = false
			};

			// The order of adding here sets the left-to-right order of whichever buttons are
			// visible at the time.
			Children.Add (HugeStartButton);
			Children.Add (StartButton);
			Children.Add (ResetButton);
			Children.Add (StopButton);
			Children.Add (SplitButton);
		}

		public Button HugeStartButton { get; set; }

		public Button StartButton { get; set; }

		public Button ResetButton { get; set; }

		public Button StopButton { get; set; }

		public Button SplitButton { get; set; }

		public Action StartAction { get; set; }

		public Action StopAction { get; set; }

		public Action ResetAction { get; set; }

		public Action SplitAction { get; set; }

		/// <summary>
		/// Sets the state.
		/// </summary>
		/// <param name="state">State.</param>
		/// <param name="splitEnabled">Whether the split button is enabled.</param>
		public void SetState (StopwatchSessionState state, bool splitEnabled)
		{
			// Applied before the switch and in every state, so the enabled flag is already in
			// place whenever SPLIT next becomes visible.
			SplitButton.IsEnabled = splitEnabled;

			// A state other than the three listed leaves every button's visibility as it was.
			switch (state) {

			// State: -----------------------
			case StopwatchSessionState.Stopped:

				HugeStartButton.IsVisible = false;
				StartButton.IsVisible = true;
				ResetButton.IsVisible = true;
				SplitButton.IsVisible = false;
				StopButton.IsVisible = false;

				break;
			// State: -----------------------
			case StopwatchSessionState.Paused:

				HugeStartButton.IsVisible = false;
				StartButton.IsVisible = true;
				ResetButton.IsVisible = true;
				SplitButton.IsVisible = false;
				StopButton.IsVisible = false;

				break;
			// State: -----------------------
			case StopwatchSessionState.Running:

				HugeStartButton.IsVisible = false;
				StartButton.IsVisible = false;
				ResetButton.IsVisible = false;
				SplitButton.IsVisible = true;
				StopButton.IsVisible = true;

				break;
			}
		}

		#region Events

		// Start click
		protected void OnStartClick ()
		{
			// The sound call is not awaited, so the action runs at once rather than after the
			// sound finishes.
			if (StartAction != null) {
				Resolver.Resolve<ISoundPlayer> ().PlayResourceAsync("Sounds/ButtonClick.wav");
				StartAction.Invoke ();
			}
		}

		// Split click
		protected void OnSplitClick ()
		{
			if (SplitAction != null) {
				Resolver.Resolve<ISoundPlayer> ().PlayResourceAsync("Sounds/ButtonClick.wav");
				SplitAction.Invoke ();
			}
		}

		// Stop click
		protected void OnStopClick ()
		{
			if (StopAction != null) {
				Resolver.Resolve<ISoundPlayer> ().PlayResourceAsync("Sounds/ButtonClick.wav");
				StopAction.Invoke ();
			}
		}

		// Reset click
		protected void OnResetClick ()
		{
			if (ResetAction != null) {
				Resolver.Resolve<ISoundPlayer> ().PlayResourceAsync("Sounds/ButtonClick.wav");
				ResetAction.Invoke ();
			}
		}

		#endregion
	}
}
