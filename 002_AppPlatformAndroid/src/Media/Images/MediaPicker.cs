using System.IO;
using System.Linq;
using System.Threading.Tasks;
using App.Platform.Ioc.SimpleAdvancedInjector;
using XLabs.Platform.Services.Media;

namespace App.Platform.Android.Media.Images
{
	/// <summary>
	/// Picks the newest photo or video of the device's gallery, a folder in the app's data; the
	/// camera is a plain stand-in that takes the newest photo or video of the data's camera folder.
	/// </summary>
	[Provides(typeof(IMediaPicker), Singleton = true)]
	public class MediaPicker : IMediaPicker
	{
		/// <summary>The newest file of the data's folder with one of the extensions.</summary>
		protected Task<MediaFile> SelectAsync(string folder, params string[] extensions)
		{
			var file = Directory.CreateDirectory(Path.Combine(global::Android.Content.Context.DataDirectory, folder)).GetFiles()
				.Where(f => extensions.Contains(f.Extension.ToLowerInvariant()))
				.OrderByDescending(f => f.LastWriteTimeUtc)
				.FirstOrDefault();
			return Task.FromResult(file == null ? null : new MediaFile(file.FullName, file.OpenRead()));
		}

		public Task<MediaFile> SelectPhotoAsync(CameraMediaStorageOptions options)
		{
			return SelectAsync("gallery", ".jpg", ".jpeg", ".png");
		}

		public Task<MediaFile> SelectVideoAsync(VideoMediaStorageOptions options)
		{
			return SelectAsync("gallery", ".mp4", ".3gp", ".mov");
		}

		public Task<MediaFile> TakePhotoAsync(CameraMediaStorageOptions options)
		{
			return SelectAsync("camera", ".jpg", ".jpeg", ".png");
		}

		public Task<MediaFile> TakeVideoAsync(VideoMediaStorageOptions options)
		{
			return SelectAsync("camera", ".mp4", ".3gp", ".mov");
		}
	}
}
