/*
 * Android application class. On creation it starts the Parse client when the bundled configuration
 * holds both a Parse application ID and a client key. It also exposes Java-callable methods that
 * pass a base URL, a clock string or a URL to the app object resolved from the IoC container.
 */
using System;
using System.Reflection;
using Android.Content;
using Android.Runtime;
using XLabs.Ioc;
using Java.Interop;
using Java.Lang;
using App.Platform.Android.Api.Integrations.Parse;
using App.Platform.Android.Forms;

namespace Member.Base.Android
{
	public class AndroidApplication : global::Android.App.Application
	{
		public AndroidApplication (IntPtr handle, JniHandleOwnership jniHandleOwnership)
			: base (handle, jniHandleOwnership)
		{
		}

		public App.Platform.Forms.Configuration.Json ConfigurationJson
		{
			// Builds a new reader of the embedded Configuration.json from the app assembly on
			// every access, so each Parse property below parses the file again.
			get
			{
				var assembly = new App.Platform.Android.Forms.AppDomain().AppAssembly;

                return new App.Platform.Forms.Configuration.Json ("Configuration.json", new Assembly[] {
					assembly
				});
			}
		}

		protected string ParseApplicationId
		{
			get
			{
				var configuration = ConfigurationJson.As<Member.Base.Api.Configuration>();

				return configuration.Parse.ApplicationId;
			}
		}

		protected string ParseClientKey
		{
			get 
			{
				var configuration = ConfigurationJson.As<Member.Base.Api.Configuration>();

				return configuration.Parse.ClientKey;
			}
		}

		public override void OnCreate ()
		{
			base.OnCreate ();

			var packageName = ApplicationContext.PackageName;
			var packageManager = ApplicationContext.PackageManager;
			// The class name of the launch activity from this intent is handed to Parse in the
			// call below.
			var intent = packageManager.GetLaunchIntentForPackage (packageName);

			if (!string.IsNullOrEmpty (ParseApplicationId) && !string.IsNullOrEmpty (ParseClientKey)) 
			{
				ParseClient.Initialize (ApplicationContext, Class.ForName (intent.Component.ClassName), ParseApplicationId, ParseClientKey); 
			}
		}

		/// <summary>
		/// Export publishes these methods to Java under the given names, so Java code can call them
		/// on the application object. Each one resolves the app again, so the app must be
		/// registered in Resolver first.
		/// </summary>
		[Export ("setBaseURL")]
		public void SetBaseURL (string baseUrl)
		{
			var xamarinApplication = Resolver.Resolve<App.Platform.Forms.Application>();
			
			xamarinApplication.BackdoorSetBaseURL(baseUrl);
		}

		[Export ("setClock")]
		public void SetClock (string timeString)
		{
			var xamarinApplication = Resolver.Resolve<App.Platform.Forms.Application>();
			
			xamarinApplication.BackdoorSetClock(timeString);
		}

		[Export ("triggerOpenUrl")]
		public void TriggerOpenUrl (string url)
		{
			var xamarinApplication = Resolver.Resolve<App.Platform.Forms.Application>();
			
			xamarinApplication.HandleUrl(url);
		}

		[Export ("performSync")]
		public void PerformSync (string argument)
		{
		}
	}
}
