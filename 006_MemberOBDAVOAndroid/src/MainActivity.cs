using Android.App;
using Android.OS;
using App.Platform.Ioc.SimpleAdvancedInjector;
using App.Platform.Utils;
using Xamarin.Forms.Platform.Android;

namespace Member.OBDAVO.Android
{
	/// <summary>
	/// The app's start: the container with everything the app provides, then the Application,
	/// configured and started.
	/// </summary>
	[Activity(Label = "Member", MainLauncher = true)]
	public class MainActivity : FormsApplicationActivity
	{
		protected App.Platform.Forms.Application App { get; set; }

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			Xamarin.Forms.Forms.Init(this, savedInstanceState);

			var container = new Container();
			container.Register<XLabs.Ioc.IDependencyContainer>(container);
			XLabs.Ioc.Resolver.SetResolver(container.GetResolver());
			var appDomain = new App.Platform.Android.Forms.AppDomain();
			container.Register<App.Platform.Forms.AppDomain>(appDomain);
			container.AutoregisterImplementations(appDomain.AppAssemblies);

			XLabs.Ioc.Resolver.Resolve<IFileUtils>().CachePath = CacheDir;
			// Both read the configuration, so they are built when first asked for, after OnConfigured.
			container.RegisterEx(new Container.RegistrationSettings {
				Type = typeof(Member.Base.Analytics.Tracker),
				ImplementationType = typeof(Member.Base.Android.Analytics.Tracker),
				Singleton = true,
				Lazy = true,
				ResolveFunc = (resolver, settings) => new Member.Base.Android.Analytics.Tracker(this),
			});
			container.RegisterEx(new Container.RegistrationSettings {
				Type = typeof(Member.Base.Payments.Stripe),
				ImplementationType = typeof(Member.Base.Android.Payments.Stripe),
				Singleton = true,
				Lazy = true,
				ResolveFunc = (resolver, settings) => new Member.Base.Android.Payments.Stripe(),
			});

			App = XLabs.Ioc.Resolver.Resolve<App.Platform.Forms.Application>();
			// Parse registers the device for pushes itself; its installation id is the token.
			App.PushNotificationTokenRequested += () => App.OnPushNotificationTokenObtained(XLabs.Ioc.Resolver.Resolve<XLabs.Platform.Device.IDevice>().Id);
			LoadApplication(App);
			App.OnConfigured();
			App.OnStarted();
		}

		protected override void OnPause()
		{
			base.OnPause();
			App.TriggerApplicationMinimized();
		}

		protected override void OnStop()
		{
			base.OnStop();
			App.TriggerApplicationMinimized();
		}
	}
}
