/*
 * Decides when to ask the user to rate the app and records the answer. Each booking or completed
 * workout loads the stored settings, bumps a counter, saves it, and may show a three-button alert.
 * Once Yes or No has been chosen, the alert is never shown again. The base ShouldShowAlert always
 * returns false, so subclasses supply the trigger rule and any extra Later handling.
 */
using System;
using System.Threading.Tasks;
using App.Platform;
using App.Platform.Utils;
using Newtonsoft.Json;
using XLabs.Ioc;
using Member.Base.Analytics;
using Member.Base.Api;
using Member.Base.Models.Settings;
using Xamarin.Forms;
using App.Platform.Ioc.SimpleAdvancedInjector;

namespace Member.Base
{
    [Provides(typeof(RateMe), Singleton = true)]
    public class RateMe
    {
        /// <summary>
        /// Set by each event method before ShowAlertIfNeeded runs, which reads and saves it.
        /// </summary>
        protected RateMeSettings settings;

        public RateMe()
        {
        }

        public async Task EventSuccessfullBooking()
        {
            settings = await RateMeSettings.Instance();
            settings.BookingCount++;

            await ShowAlertIfNeeded();
        }

        public async Task EventWorkoutCompleted()
        {
            settings = await RateMeSettings.Instance();
            settings.WorkoutCount++;

            await ShowAlertIfNeeded();
        }

        protected virtual bool ShouldShowAlert()
        {
            return false;
        }

        protected virtual void LaterButtonAction()
        {
        }

        protected async Task ShowAlertIfNeeded()
        {
            // The incremented counter is saved first, so counts persist even when no alert is
            // shown or the user has already answered.
            await RateMeSettings.Save(settings);

            if (settings.YesPressed || settings.NoPressed)
                return;

            if (ShouldShowAlert() == true)
            {
                Localization.RateMeLocalization rateMeLocalization = Resolver.Resolve<Localization>().RateMe;

                // The chosen button is identified by comparing the returned string with the
                // localized button texts.
                var buttonPressed = await Resolver.Resolve<IExtendedAlert>()
                    .DisplayAlert(rateMeLocalization.Title,
                                  rateMeLocalization.Text,
                                  rateMeLocalization.NoButton,
                                  rateMeLocalization.YesButton,
                                  rateMeLocalization.LaterButton);

                if (buttonPressed == rateMeLocalization.YesButton)
                {
                    settings.YesPressed = true;
                    await RateMeSettings.Save(settings);

                    // Marks Yes as saved before leaving the app, then opens the store link for the
                    // current platform taken from configuration.
                    Device.OpenUri(new Uri(Device.OnPlatform(Resolver.Resolve<Api.Configuration>().RateMe.IOS,
                                                             Resolver.Resolve<Api.Configuration>().RateMe.Android,
                                                             string.Empty)));
                }


                // Later does not block future prompts; whether to ask again is left to
                // ShouldShowAlert, which can read LaterPressed.
                if (buttonPressed == rateMeLocalization.LaterButton)
                {
                    LaterButtonAction();
                    settings.LaterPressed = true;
                    await RateMeSettings.Save(settings);
                }


                if (buttonPressed == rateMeLocalization.NoButton)
                {
                    settings.NoPressed = true;
                    await RateMeSettings.Save(settings);                    
                }
            }
        }
    }
}
