/*
 * Runs inside a Jobs.App and makes each view or service call on the main thread through
 * MainThread.Invoke.
 */
using App.Platform.Forms;
using App.Platform.Forms.FSS;
using App.Platform.Utils;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using XLabs.Ioc;
using Xunit;

namespace Member.Tests.Platform
{
	/// <summary>The platform's video view, icon bitmaps and file downloads, in the running app.</summary>
	public class FormsTests
	{
		[Fact]
		public void AnHttpsVideoIsStreamedAndAPathIsPlayedAsAFile()
		{
			using (new Jobs.App())
			{
				var streamed = MainThread.Invoke(() => new SmartVideoView { Autoplay = true, Url = "https://example.com/tour.mp4" });
				// An https URL goes to the inner VideoView as a stream, not a file, while a plain
				// path is flagged as a file.
				Assert.Equal(("https://example.com/tour.mp4", false), (streamed.VideoView.Source, streamed.VideoView.IsFile));
				var file = MainThread.Invoke(() => new SmartVideoView { Autoplay = true, Url = "/sdcard/tour.mp4" });
				Assert.True(file.VideoView.IsFile);
			}
		}

		[Fact]
		public void AnIconIsDrawnOnceForEachAspectAtTheSameSize()
		{
			using (new Jobs.App())
			{
				var icons = Resolver.Resolve<ISvgImageProvider>();
				// Draw renders the cog icon at 40×20 with no padding. Only the aspect and scale
				// mode vary, and identical arguments must return the same cached object.
				object Draw(Aspect aspect, ScaleMode scaleMode = ScaleMode.ScaleToFit) => MainThread.Invoke(() => icons.Render("Images/Buttons/Cog.svg", aspect, scaleMode, new Size(40, 20), new Thickness(0), null));
				var fit = Draw(Aspect.AspectFit);
				Assert.NotNull(fit);
				Assert.NotSame(fit, Draw(Aspect.Fill));
				Assert.NotSame(fit, Draw(Aspect.AspectFit, ScaleMode.NinePatch));
				Assert.Same(fit, Draw(Aspect.AspectFit));
			}
		}

		[Fact]
		public void AFileTheServerDoesNotHaveIsNotSavedInItsPlace()
		{
			using (var app = new Jobs.App())
			{
				var downloader = Resolver.Resolve<FileDownloader>();
				// The task for the missing file is not awaited yet.
				var missing = MainThread.Invoke(() => downloader.DownloadFile(app.Server.Url + "media/missing.png"));
				Assert.True(File.Exists(MainThread.Invoke(() => downloader.DownloadFile(app.Server.Url + "media/1.wav")).Result));
				// After a known file has downloaded, the missing file's task must still not finish
				// within three seconds, so WhenAny returns the delay and no file stands in its
				// place.
				Assert.NotSame(missing, Task.WhenAny(missing, Task.Delay(3000)).Result);
			}
		}
	}
}
