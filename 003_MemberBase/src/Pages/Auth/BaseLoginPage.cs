/*
 * A login page that checks the server's app version before offering the form, then tries to sign
 * in again with a saved token. Every successful login goes through OnLoginSucceeded. It may first
 * pass through a user picker. It then keeps the returned token as the only remembered one and
 * loads club and app settings into the session and container. It initializes linked clients and
 * locations, records the sign-in and opens the home page. Subclasses supply the lock, unlock and
 * backdoor behaviour and can turn auto-login off.
 */
namespace Member.Base.Pages.Auth
{
    using System;
    using App.Platform.Forms;
    using App.Platform.Api.Integrations.Parse;
    using Api;
    using Api.Controllers;
    using Api.Controllers.Clubs;
    using Api.Controllers.Stats;
    using Api.Models.Clubs.Settings;
    using Api.Models.MobileApplications.Settings;
    using Api.Models.Sessions;
    using Api.Models.Versions.Check;
    using Models.Settings;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Xamarin.Forms;
    using XLabs.Ioc;

    public class BaseLoginPage : AsyncContentPage, ILoginPage
    {
        public BaseLoginPage()
        {
        }

        /// <summary>
        /// Defaults to true; a subclass that overrides it to false stops OnAppearing from reusing
        /// the saved token.
        /// </summary>
        public virtual bool ShouldTryAutoLogin
        {
            get
            {
                return true;
            }
        }

        public virtual void LockScreen()
        {
        }

        public virtual void UnlockScreen()
        {
        }

        public virtual void BackdoorLoginAsUser(string email)
        {
        }

        public virtual async void OnLoginFailed()
        {
            await DisplayAlert(Localization.LoginPage.InvalidLoginAlert);
        }

        public virtual async void OnLoginSucceeded(Api.Models.Sessions.Auth.Response response)
        {
            var app = Resolver.Resolve<App.Platform.Forms.Application>() as Member.Base.Application;

            // The picker appears only when the response holds more than one user and the app
            // allows it. The response is then replaced by the picker's result, so later steps use
            // the chosen user.
            if (response.Users != null && response.Users.Count > 1 && app.ShouldShowMultiloginPage())
            {   
                MultipleUserLoginPage multipleUserLoginPage = Resolver.Resolve<MultipleUserLoginPage>();
                multipleUserLoginPage.SetLogin(response);
                app.SetMainPage(multipleUserLoginPage);
                response = await multipleUserLoginPage.WaitForResult();
            }

            // Deleting every stored entry before saving means only the newest token is left for
            // TryAutoLoginAsync to read.
            await RememberMe.DeleteAll();
            var rememberMe = new RememberMe();
            rememberMe.BrasaliaToken = response.Identity.BrasaliaToken; 
            await RememberMe.Save(rememberMe);

            var settingsResponse = await new ClubsController().SettingsAsync();
            var sessionsSingleton = Resolver.Resolve<Session>();
            // The session gets the user and club from the possibly replaced response, together
            // with the club settings fetched just before.
            sessionsSingleton.Update(response.User, response.Club, settingsResponse.Settings);
            var mobileApplicationResponse = await new MobileApplicationsController().SettingsAsync();
            var container = Resolver.Resolve<IDependencyContainer>();
            // Localization overrides are set up only after the mobile application settings are
            // registered in the container.
            container.Register(mobileApplicationResponse);
            app.SetupLocalizationOverrides();

            await Resolver.Resolve<LinkedClients>().Initialize();
            await Resolver.Resolve<Locations>().Initialize();

            Events.FireUserLogIn();
            ReportAction("Sign In");
            StatsController.TrackAppOpen();

            var parseAttributes = new Dictionary<string, object>();
            parseAttributes.Add("brasalia_user_id", response.User.Id);
            parseAttributes.Add("user_email", response.User.Email);
            // The push installation is tagged with the user's id and email, so this runs only
            // after a user is known.
            await Resolver.Resolve<IParseClient>().SetInstallationAttributesAsync(parseAttributes);

            app.ShowHomePage();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The version check is awaited first, so any outdated-version alert comes before the
            // auto-login attempt.
            await CheckForNewVersion();
            if (ShouldTryAutoLogin)
            {
               TryAutoLoginAsync();
            }
        }

        protected async void TryAutoLoginAsync()
        {
            var rememberMe = await RememberMe.Instance();
            if (rememberMe != null)
            {
                // Locked while the saved token is checked; a rejected token unlocks the form again.
                LockScreen();
                var response = await new SessionsController().AuthAsync(new Api.Models.Sessions.Auth.Request
                    {
                        BrasaliaToken = rememberMe.BrasaliaToken
                    }
                );
                if (response.StatusCode == App.Platform.Api.StatusCode.Success)
                {
                    // Not awaited, so this method returns while the rest of the login continues;
                    // the screen stays locked on this path.
                    OnLoginSucceeded(response);
                }
                else
                {
                    UnlockScreen();
                }
            }
        }

        public async Task CheckForNewVersion()
        {
            var response = await new VersionsController().CheckAsync(
                new Api.Models.Versions.Check.Request
                {

                    App = Resolver.Resolve<Api.Configuration>().App,
                    Platform = (Api.Models.Versions.Check.Request.PlatformEnum)Enum.Parse(typeof(Api.Models.Versions.Check.Request.PlatformEnum), Device.OnPlatform<string>("Ios", "Android", null))

                }
            );
            var serverVersion = response.Version;
            var localVersion = Resolver.Resolve<Api.Configuration>().Version;
            if (VersionToInt(serverVersion) > VersionToInt(localVersion))
            {
                await DisplayAlert(Localization.LoginPage.OutdatedVersionAlert);
                Device.OpenUri(new Uri(response.Url));
            }
        }

        protected int VersionToInt(string version)
        {
            if (String.IsNullOrEmpty(version)) {
                return 0;
            }
            string[] versionNumbers = version.Split('.');
            // A version with other than three dot-separated parts scores 0, so it can never look
            // newer than the local version.
            if (versionNumbers.Length != 3) {
                return 0;
            }

            // For example, "2.5.13" becomes 2×1000000 + 5×1000 + 13 = 2005013. The order stays
            // right while each part is below 1000.
            return 1000000 * int.Parse(versionNumbers[0]) + 1000 * int.Parse(versionNumbers[1]) + int.Parse(versionNumbers[2]);
        }
    }
}
