/*
 * Shows a full-screen background image with a button centered along the bottom edge, and lets a
 * caller await WaitForResult until the user moves on. The awaited task completes with true when
 * the button is tapped, or as soon as the page appears if RememberMe.Instance returns a non-null
 * value. Both paths complete the same source, so whichever happens first decides when the caller
 * resumes.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using App.Platform.Forms.Pages;
using App.Platform.Ioc.SimpleAdvancedInjector;
using Member.Base.Exceptions.Api;
using Member.Base.Models.Settings;
using XLabs.Ioc;

namespace Member.Base.Pages.Auth
{
    [Provides(typeof(GettingStartedPage))]
    public class GettingStartedPage : AsyncContentPage
    {
        /// <summary>
        /// A TaskCompletionSource completes only once, so later TrySetResult calls are ignored
        /// rather than throwing, and one instance serves a single wait.
        /// </summary>
        protected TaskCompletionSource<bool> taskSource = new TaskCompletionSource<bool>();

        public GettingStartedPage()
        {
        }
    
        public Image BackgroundImageControl
        {
          get;
          set;
        }

        public Button GettingStartedButton
        {
          get;
          set;
        }
    
        protected override void SetupControls()
        {
            BackgroundImageControl = new Image();
            this.GettingStartedButton = new Button()
            {
              Text = this.Localization.GettingStartedPage.GettingStartedButtonText,
              ClassId = "GettingStarted",
              StyleId = "GET STARTED",
              Command = new Command(
                () => this.GettingStartedButtonClick())
            };
        }

        protected override void SetupLayout()
        {
            this.Content = new RelativeLayout();
            (this.Content as RelativeLayout).Children.Add(this.BackgroundImageControl, p => 0.0, p => 0.0, p => p.Width, p => p.Height);
            (this.Content as RelativeLayout).Children.Add(this.GettingStartedButton, p => 0.5 * (p.Width - this.GettingStartedButton.WidthRequest), p => p.Height - this.GettingStartedButton.HeightRequest, p => this.GettingStartedButton.WidthRequest, p => this.GettingStartedButton.HeightRequest);
        }
    
        protected override async void OnAppearing()
        {
          base.OnAppearing();
          // The stored value is checked after base.OnAppearing runs. A non-null result ends the
          // wait without a tap.
          if (await RememberMe.Instance() != null)
            this.taskSource.TrySetResult(true);
        }

        public void GettingStartedButtonClick()
        {
            this.taskSource.TrySetResult(true);
        }

        /// <summary>
        /// Resolves only to true in this class, from either the tap or the stored value.
        /// </summary>
        public async Task<bool> WaitForResult()
        {
            return await this.taskSource.Task;
        }
    }
}
