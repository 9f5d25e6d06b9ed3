/*
 * Downloads URLs into a cache folder and returns each local path, running at most three downloads
 * at once. DownloadFile first checks for a cached copy, then either joins the task of a download
 * already pending for that URL or queues a new one. PushFileOntoQueue and PopFileFromQueue move
 * URLs from the queue into progress. A finished download frees a slot and starts the next queued
 * URL. Any failure waits three seconds and queues the URL again. The queue, progress set and task
 * map are changed under lock(this).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using App.Platform.Ioc.SimpleAdvancedInjector;
using XLabs.Ioc;
using ModernHttpClient;

namespace App.Platform.Utils
{
    [Provides(typeof(FileDownloader), Singleton=true)]
    public class FileDownloader
    {
        protected NativeMessageHandler httpHandler;
        protected HttpClient httpClient;

        /// <summary>
        /// URLs waiting for a free download slot.
        /// </summary>
        protected HashSet<string> queue = new HashSet<string>();
        /// <summary>
        /// URLs currently downloading. Its size is compared with MaxConcurrentFileDownloads.
        /// </summary>
        protected HashSet<string> filesInProgress = new HashSet<string>();
        /// <summary>
        /// One completion source per URL, shared by every caller waiting on that URL.
        /// </summary>
        protected Dictionary<string, TaskCompletionSource<string>> fileTasks = new Dictionary<string, TaskCompletionSource<string>>();
        protected Dictionary<string, IList<Action<double>>> fileProgressCallbacks = new Dictionary<string, IList<Action<double>>>();
        public Dictionary<string, DownloadedFile> Files { get; private set; } = new Dictionary<string, DownloadedFile>();

        protected const int MaxConcurrentFileDownloads = 3;

        public FileDownloader()
        {
            httpHandler = new NativeMessageHandler();
            httpClient = new HttpClient(httpHandler);
        }

        public async Task<string> DownloadFile(string url, Action<double> progressCallback = null)
        {
            if (string.IsNullOrEmpty(url))
            {
                return string.Empty;
            }

            if (!url.StartsWith("http"))
            {
                return string.Empty;
            }

            // Check if the file is already cached on the device.
            var cachedFilePath = await CheckCachedVersionOfFile(url);
            // A cache hit returns before the callback is registered, so that callback is never
            // invoked.
            if (!string.IsNullOrEmpty(cachedFilePath))return cachedFilePath;

            // Add the file's progress callback to the collection of callbacks.
            if(!fileProgressCallbacks.ContainsKey(url)) fileProgressCallbacks[url] = new List<Action<double>>();
            // Null callbacks are stored too and are skipped when progress is reported.
            fileProgressCallbacks[url].Add(progressCallback);

            if(DownloadingFile(url))
            {
                // Joins the pending download, so concurrent requests for the same URL share one
                // transfer and one result.
                return await fileTasks[url].Task;
            }

            PushFileOntoQueue(url);
            // PushFileOntoQueue creates the completion source before returning, so this lookup
            // always finds it.
            return await fileTasks[url].Task;
        }

        public bool DownloadingFile(object arg)
        {
            lock (this)
            {
                // A non-string argument becomes null and yields false.
                return queue.Contains(arg as string) || filesInProgress.Contains(arg as string);
            }
        }

        protected void PushFileOntoQueue(string url)
        {
            lock (this)
            {
                // Add the url to the internal queue.
                queue.Add(url);

                // Check if there is not already a completion source for this file and create one if it doesn't exist yet.
                if (!fileTasks.ContainsKey(url))
                {
                    fileTasks[url] = new TaskCompletionSource<string>();
                }

                // Filter download in progress list, just in case.
                filesInProgress.Remove(url);
            }

            // Process the new file request.
            PopFileFromQueue();
        }

        protected void PopFileFromQueue()
        {
            string url = null;
            lock (this)
            {
                // When three downloads are running, queued URLs wait until a completing download
                // calls this method again.
                if (filesInProgress.Count < MaxConcurrentFileDownloads && queue.Count > 0)
                {
                    // Takes whichever element the HashSet enumerates first. A HashSet does not
                    // guarantee insertion order.
                    url = queue.First();
                    queue.Remove(url);
                }
            }

            if (url != null)
            {
                StartFileDownload(url);
            }
        }

        protected string ComputeInternalFileName(string url)
        {
            return url.Replace(':', '_').Replace('/', '_');
        }

        protected async Task<string> CheckCachedVersionOfFile(string url)
        {
            var downloadedFile = await DownloadedFile.ForUrl(url);

            if (downloadedFile != null)
            {
                // A cache hit is recorded in Files so later lookups by URL see it.
                Files[url] = downloadedFile;
                return downloadedFile.Path;
            }
            return null;
        }

        public async void LoadCachedFiles()
        {
            var files = await DownloadedFile.All();
            foreach (var file in files)
            {
                // Entries with the same Url overwrite earlier ones.
                Files[file.Url] = file;
            }
        }

        protected void StartFileDownload(string url)
        {
            try
            {
                lock (this)
                {
                    // Counted as in progress before the request is sent, so the concurrency limit
                    // already includes it.
                    filesInProgress.Add(url);
                }

                var downloadedFile = new DownloadedFile
                {
                    Progress = 0,
                    Url = url,
                    Path = Path.Combine(Resolver.Resolve<IFileUtils>().CachePath, "files", ComputeInternalFileName(url))
                };
                // Published immediately with progress 0, so Files shows the download while it is
                // still running.
                this.Files[url] = downloadedFile;

                var progress = new ModernHttpClient.ProgressDelegate((bytes, total, expected) =>
                {
                    // Responses of unknown length report no progress. Math.Max keeps progress from
                    // decreasing, and 512 of 1024 bytes gives 0.5.
                    if (expected > 0)
                    {
                        downloadedFile.Progress = Math.Max(downloadedFile.Progress, (double)total / expected);
                        if (this.fileProgressCallbacks[url] != null)
                        {
                            foreach (var callback in this.fileProgressCallbacks[url])
                            {
                                if (callback != null)
                                {
                                    callback(downloadedFile.Progress);
                                }
                            }
                        }
                    }
                });

                Action<Task<HttpResponseMessage>> continuation = (task) =>
                {
                    // An error status, such as 404, is retried like a failed send instead of being
                    // saved as the file.
                    if (task.Status == TaskStatus.RanToCompletion && task.Result.IsSuccessStatusCode)
                    {
                        task.Result.Content.ReadAsStreamAsync().ContinueWith(async (contentTask) =>
                        {
                            if (task.Status == TaskStatus.RanToCompletion)
                            {
                                Resolver.Resolve<IFileUtils>().CreateDirectory(Path.GetDirectoryName(downloadedFile.Path));
                                try
                                {
                                    using (var writer = Resolver.Resolve<IFileUtils>().GetStreamWriter(downloadedFile.Path))
                                    {
                                        var buffer = new byte[8192];
                                        int bytesRead;
                                        // Copies the body to the cache file in 8 KB chunks.
                                        while ((bytesRead = contentTask.Result.Read(buffer, 0, 8192)) > 0)
                                        {
                                            writer.BaseStream.Write(buffer, 0, bytesRead);
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                    // A write failure retries the whole download.
                                    this.RestartDownload(url);
                                    return;
                                }

                                // The record is saved before waiters are released and the slot is
                                // freed.
                                await DownloadedFile.Save(downloadedFile);

                                lock (this)
                                {
                                    filesInProgress.Remove(url);
                                    // Completes every awaiter of this URL with the local path.
                                    this.fileTasks[url].SetResult(downloadedFile.Path);
                                }

                                // Frees the slot so the next queued URL can start.
                                this.PopFileFromQueue();
                            }
                        });
                    }
                    else
                    {
                        this.RestartDownload(url);
                    }
                };

                var request = new HttpRequestMessage(HttpMethod.Get, url);
                httpHandler.RegisterForProgress(request, progress);
                // ResponseHeadersRead makes the continuation run once headers arrive, so the body
                // is streamed rather than buffered first.
                httpClient.SendAsync(request, HttpCompletionOption.ResponseHeadersRead).ContinueWith(continuation);
            }
            catch (Exception)
            {
                // Catches synchronous errors, such as an invalid URI rejected while building the
                // request.
                this.RestartDownload(url);
            }
        }

        /// <summary>
        /// Callers do not wait for this. After removing the URL from the in-progress set, it
        /// re-queues the URL after three seconds, and the shown code sets no limit on retries.
        /// </summary>
        protected async void RestartDownload(string url)
        {
            lock (this)
            {
                filesInProgress.Remove(url);
            }
            await Task.Delay(3000);
            PushFileOntoQueue(url);
        }
    }
}
