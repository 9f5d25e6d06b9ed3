/*
 * Base Forms application that raises lifecycle events, wraps main-page changes in before and after
 * callbacks, and asks registered URL handlers in turn to accept a URL. Service and sound swaps
 * register replacements on the global resolver's container, while the clock is set on the resolved
 * Clock instance. Disabling internet stores the live service client in a field and registers a
 * dummy. Enabling registers a factory that hands back that stored client, so disabling has to
 * happen first.
 */
using System;
using App.Platform.Api.Network;
using App.Platform.Media.Audio;
using App.Platform.Utils;
using NodaTime;
using NodaTime.Text;
using Xamarin.Forms;
using XLabs.Ioc;

namespace App.Platform.Forms
{
    public abstract class Application : Xamarin.Forms.Application
    {
        protected IServiceClient workingServiceClient;

        /// <summary>
        /// Events and hooks start as empty lambdas, so raising them needs no null check when nobody
        /// subscribed.
        /// </summary>
        public event Action<object> OnApplicationStarted = (x) => { };

        public event Action OnApplicationMinimized = () => { };

        public Action BeforeMainPageChanged = () => { };

        public Action AfterMainPageChanged = () => { };

        public event Action PushNotificationTokenRequested = () => { };

        public abstract void OnConfigured();

        public bool ApplicationStarted { get; set; }

        public virtual void OnStarted()
        {
            // The flag is set before subscribers run, so they already see the application as
            // started; cached downloads load last.
            ApplicationStarted = true;
            OnApplicationStarted(this);
            Resolver.Resolve<App.Platform.Utils.FileDownloader>().LoadCachedFiles();
        }

        protected virtual void InitializeServiceClient(string baseUrl)
        {
            // Would make more sense if Container was generic.
            Resolver.Resolve<IDependencyContainer>().Register<IServiceClient>(new ModernJsonClient(baseUrl));
        }

        public void SetMainPage(Page page)
        {
            BeforeMainPageChanged();
            MainPage = page;
            AfterMainPageChanged();
        }

        public void TriggerApplicationMinimized()
        {
            OnApplicationMinimized();
        }

        public virtual void BackdoorSetBaseURL(string baseUrl)
        {
            InitializeServiceClient(baseUrl);
        }

        public virtual void BackdoorSetClock(string timeString)
        {
            // The text must match NodaTime's general instant pattern; reading Value on a failed
            // parse throws, so the clock is not set.
            var instant = InstantPattern.General.Parse(timeString).Value;
            Resolver.Resolve<Clock>().Set(instant);
        }

        public virtual void BackdoorCheckVersion()
        {
            
        }

        public virtual void BackdoorDisableSound()
        {
            Resolver.Resolve<IDependencyContainer>()
                .Register<ISoundPlayer>(x => new DummySoundPlayer());
            
            Resolver.Resolve<IDependencyContainer>()
                .Register<IMusicPlayer>(x => new DummyMusicPlayer());
        }

        public virtual void BackdoorDisableInternet()
        {
            // The client is saved before the dummy is registered, because afterwards the resolver
            // would hand back the dummy.
            workingServiceClient = Resolver.Resolve<IServiceClient>();
            // Totally hacky, but we want this to be reversible.
            Resolver.Resolve<IDependencyContainer>()
                .Register<IServiceClient>(x => new DummyServiceClient());
        }

        public virtual void BackdoorEnableInternet()
        {
            // The factory reads the field on each resolution, so it returns whatever client the
            // last disable call saved.
            Resolver.Resolve<IDependencyContainer>()
                .Register<IServiceClient>(x => workingServiceClient);
        }

        public virtual void BackdoorLoginAsUser(string email)
        {
            
        }

        public bool HandleUrl(string url)
        {
            foreach (var urlHandler in Resolver.ResolveAll<IOpenUrlHandler>())
            {
                // The first handler returning true ends the search; false means no handler
                // accepted the URL.
                if (urlHandler.HandleUrl(url))
                {
                    return true;
                }
            }
            return false;
        }
  
        public virtual void OnPushNotificationTokenObtained(string deviceToken)
        {
            // Override.
        }

        public void TryRegisteringForPushNotifications()
        {
            PushNotificationTokenRequested();
        }
    }
}
