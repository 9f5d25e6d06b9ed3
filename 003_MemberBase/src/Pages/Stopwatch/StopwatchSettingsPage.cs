/*
 * Presents one switch that edits the Countdown flag of the stored stopwatch settings.
 * SetupControls builds the labels and loads the settings asynchronously. It then copies Countdown
 * into the switch on the main thread and attaches the Toggled handler. SetupLayout puts the
 * caption and switch in a row above the padded description. Each toggle reloads the settings
 * instance, sets Countdown to the switch value and saves it.
 */
using System;
using Xamarin.Forms;
using Member.Base.Models.Settings;
using XLabs.Ioc;
using App.Platform.Ioc.SimpleAdvancedInjector;

namespace Member.Base.Pages.Stopwatch
{
	[ProvidesAttribute (typeof (StopwatchSettingsPage))]
	public class StopwatchSettingsPage : AsyncContentPage
	{
		/// <summary>
		/// Shows on until the stored value arrives from the asynchronous load.
		/// </summary>
		public Switch Switch{ get; set; } = new Switch {IsToggled = true, HorizontalOptions = LayoutOptions.EndAndExpand};

		public StopwatchSettingsPage ()
		{

		}

		public Label CaptionLabel { get; set; }

		public Label DescriptionLabel { get; set; }

		#region Setup Layout 

		protected override void SetupUI ()
		{
			base.SetupUI ();

			Title = Localization.StopwatchSettingsPage.Title;
		}

		protected override void SetupControls ()
		{
			base.SetupControls ();

			// Create description and caption labels
			DescriptionLabel = new Label {
				StyleId = "DescriptionLabel",
				Text = Localization.StopwatchSettingsPage.Description,
				HorizontalTextAlignment = TextAlignment.Center
			};
			CaptionLabel = new Label {
				StyleId = "CaptionLabel",
				Text = Localization.StopwatchSettingsPage.Caption,
				VerticalOptions = LayoutOptions.Center
			};

			// Load Instance
			Models.Settings.Stopwatch.Instance().ContinueWith (task => {

				// The continuation may run off the UI thread, so the switch is updated on the main
				// thread.
				Device.BeginInvokeOnMainThread (() => {

					Switch.IsToggled = task.Result.Countdown;

					// Add on toggled
					Switch.Toggled += OnSwitchToggled;

				});

			});
		}

		protected override void SetupLayout ()
		{
			base.SetupLayout ();

			Content = new StackLayout {
				Children = {
					new StackLayout {
						Children = {
							CaptionLabel,
							Switch
						},	
						Orientation = StackOrientation.Horizontal,
						StyleId = "InnerStackLayout"
					},
					new StackLayout {
						Children = {
							DescriptionLabel
						},
						Padding = new Thickness (0,20,0,0)
					}
				}
			};

		}

		#endregion

		#region Events  

		/// <summary>
		/// Handles the switch being toggled.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Event parameter.</param>
		protected async void OnSwitchToggled (object sender, ToggledEventArgs e)
		{
			// Reloads the instance on each toggle and changes only Countdown before saving.
			var setting = await Member.Base.Models.Settings.Stopwatch.Instance ();
			setting.Countdown = e.Value;
			await Member.Base.Models.Settings.Stopwatch.Save (setting);
		}

		#endregion
	}
}
