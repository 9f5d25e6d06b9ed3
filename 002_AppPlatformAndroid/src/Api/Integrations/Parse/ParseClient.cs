/*
 * Wraps the Parse Android SDK as the app's IParseClient singleton. The static Initialize
 * configures the SDK with the application id and client key and sends push notifications to the
 * given launcher activity. NoticeInstallationAsync then binds the current device installation and
 * writes the app id, version and device id into it through SetInstallationAttributesAsync, which
 * saves in the background. Until NoticeInstallationAsync has run, Installation stays null and
 * attribute writes are dropped.
 */
using Com.Parse;
using Java.Interop;
using Android.Content;

using App.Platform.Ioc.SimpleAdvancedInjector;

using App.Platform.Api.Integrations.Parse;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Newtonsoft.Json.Linq;

using Android.Net;

namespace App.Platform.Android.Api.Integrations.Parse {
	[Provides(typeof(IParseClient), Singleton = true)]
	public class ParseClient : IParseClient {
		protected JObject parseAttributes = new JObject();

		public ParseClient() {

		}

		public string ApplicationId { get; set; }
		public string ClientKey { get; set; }
		public string RestApiKey { get; set; }

		public string AppId { get; set; }
		public string AppVersion { get; set; }

		public ParseInstallation Installation { get; set; }

		public static void Initialize(Context applicationContext, Java.Lang.Class launcherClass, string applicationId, string clientKey) {
			Com.Parse.Parse.Initialize(applicationContext, applicationId, clientKey);

			ParsePushService.SetDefaultPushCallback(applicationContext, launcherClass);
		}

		public async Task NoticeInstallationAsync() {
			this.Installation = Com.Parse.ParseInstallation.CurrentInstallation;

			// The app id and the version are each written under two keys.
			await SetInstallationAttributesAsync(new Dictionary<string, object>() {
				{ "app", AppId },
				{ "appIdentifier", AppId },
				{ "appVersion", AppVersion },
				{ "app_version", AppVersion },    
				{ "installationId", XLabs.Ioc.Resolver.Resolve<XLabs.Platform.Device.IDevice>().Id }
			});

			await Task.Yield();
		}

		public async Task SetInstallationAttributesAsync(Dictionary<string, object> attributes) {
			if (Installation != null) {
				// Only string, int, long and string-sequence values are stored, with sequences
				// turned into a Java array; a value of any other type, such as a bool or double,
				// is skipped without error.
				foreach (var attr in attributes) { 
					if (attr.Value is string) {
						Installation.Put(attr.Key, (string) attr.Value);
					} 
					if (attr.Value is int) {
						Installation.Put(attr.Key, (int) attr.Value);
					} 
					if (attr.Value is long) {
						Installation.Put(attr.Key, (long) attr.Value);
					} 
					if (attr.Value is IEnumerable<string>) {
						Installation.Put(attr.Key, Java.Lang.Object.FromArray(((IEnumerable<string>) attr.Value).ToArray()));
					}
				}
				// One save covers every attribute of this call; it is not awaited, so the returned
				// task can finish before the save does.
				Installation.SaveInBackground();

				await Task.Yield();
			}
		}

		public async Task SetPushTokenAsync(string deviceToken) {
			await Task.Yield();
		}
	}
}
