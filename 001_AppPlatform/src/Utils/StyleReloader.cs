/*
 * Once StartPolling has set the URL and HTTP client, polls every second for a JSON payload with
 * "sha" and "data". When the sha changes, it merges the data objects through Json, which also
 * resolves references. It then builds a stylesheet node and, on the main thread, hands it to each
 * attached Styler that still exists. Stylers are held by weak reference, so attaching one does not
 * keep it alive.
 */
using System;
using App.Platform.Utils;
using System.Collections.Generic;
using ModernHttpClient;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Threading.Tasks;
using App.Platform.Forms.Configuration;
using Xamarin.Forms;
using System.Linq;
using App.Platform.Ioc.SimpleAdvancedInjector;
using App.Platform.Forms.FSS;
using App.Platform.Forms.FSS.Stylesheets;

namespace App.Platform.Utils
{
	[Provides(typeof(StyleReloader), Singleton = true, Lazy = true)]
	public class StyleReloader
	{
		public string latestSha = string.Empty;
		protected HttpClient client;

		public StyleReloader(string url)
		{
		}

		protected string baseUrl = string.Empty;

		public void AttachStyler(Styler styler)
		{
			stylers.Add(new WeakReference<Styler>(styler));
		}

		protected List<WeakReference<Styler>> stylers = new List<WeakReference<Styler>>();

		protected bool usageNoticePrinted;

		protected void StartPolling(string url)
		{
			baseUrl = url;
			client = new HttpClient(new NativeMessageHandler());
			// Returning true keeps the timer repeating, and the continuation ignores the outcome
			// of each poll.
			Device.StartTimer(new TimeSpan(0, 0, 1), () =>
			{
				PollStylesheets().ContinueWith(result =>
				{
					
				});
				return true;
			});
		}

		protected async Task PollStylesheets()
		{
			HttpResponseMessage response = null;

			try
			{
				// Appending the current time gives every request a distinct URL.
				response = await client.GetAsync(baseUrl + "?t=" + DateTime.UtcNow.ToBinary());
			}
			catch(Exception)
			{
				if(!usageNoticePrinted)
				{
					usageNoticePrinted = true;
				}
				// A failed request skips only this tick, and the next tick tries again.
				return;
			}

			usageNoticePrinted = false;
			string contents = await response.Content.ReadAsStringAsync();
			JObject result = JObject.Parse(contents);
			string sha = result["sha"].ToString();
			// The stylesheet is rebuilt only when the sha differs from the one last applied.
			if (sha != latestSha)
			{
				latestSha = sha;
				JToken dataEntries = result["data"];
				// Each data entry is cast with "as", so any entry that is not an object becomes
				// null.
				Json json = new Json(dataEntries.Select(t => t as JObject).ToList());
				JsonStylesheet stylesheet = new JsonStylesheet(json.Data);
				Node node = Node.Create(stylesheet);
				Device.BeginInvokeOnMainThread(() => 
				{
					foreach (WeakReference<Styler> reference in stylers)
					{
						Styler styler = null;
						// Stylers that have been collected are skipped but remain in the list.
						if (reference.TryGetTarget(out styler))
						{
							styler.ReplaceStylesheet(node);
						}
					}					
				});
			}
		}			
	}
}
