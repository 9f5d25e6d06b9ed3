/*
 * Downloads a list of URLs concurrently through the resolved FileDownloader and maps each non-null
 * URL to its local path, reporting averaged progress along the way.
 */
using System;
using System.Collections.Generic;
using XLabs.Ioc;
using System.Threading.Tasks;
using App.Platform.Ioc.SimpleAdvancedInjector;

namespace App.Platform.Utils
{
	[Provides(typeof(FileCollectionDownloader), Singleton = true)]
	public class FileCollectionDownloader
	{
		public async Task<Dictionary<string, string>> DownloadFileCollection(IList<string> urls, Action<double> progressLambda = null)
		{
			var tasks = new List<Task<string>> ();

			// Starting at -1 means the first computed value, even 0, exceeds the threshold and is
			// reported.
			double previouslyReportedProgress = -1.0;

			// Averages the Progress of each URL's entry in FileDownloader.Files, counting null
			// URLs as done and missing entries as 0, and reports only rises above 0.01.
			Action updateProgress = delegate {
				double progress = 0;
				foreach (var url in urls) 
				{
					if (url == null) {
						++progress;
						continue;
					}

					DownloadedFile df = null;
					Resolver.Resolve<FileDownloader> ().Files.TryGetValue (url, out df);
					progress += df != null ? df.Progress : 0.0;
				}
					
				// Example: three URLs, one null and two at 0.5 and 0.2, give (1 + 0.5 + 0.2) / 3 ≈
				// 0.57.
				progress /= urls.Count;

				if(progressLambda != null && (progress - previouslyReportedProgress) > 0.01) {
					previouslyReportedProgress = progress;
					progressLambda(progress);
				}
			};

			foreach(var url in urls) 
			{
				tasks.Add(Resolver.Resolve<FileDownloader> ().DownloadFile (url, delegate {
					updateProgress ();
				}));
			}

			updateProgress ();

			// Task.WhenAll keeps input order, so paths[i] belongs to urls[i].
			var paths = await Task.WhenAll(tasks);

			if (progressLambda != null) 
			{
				progressLambda (1.0);
			}

			// Each URL maps to its local path; a null URL has no entry.
			var files = new Dictionary<string, string> ();
			for (int i = 0; i < urls.Count; i++) {
				if (urls [i] != null) {
					files [urls [i]] = paths [i];
				}
			}
			return files;
		}
	}
}
