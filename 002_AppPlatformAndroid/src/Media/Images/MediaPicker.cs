using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using App.Platform.Ioc.SimpleAdvancedInjector;
using XLabs.Platform.Services.Media;

namespace App.Platform.Android.Media.Images
{
	/// <summary>
	/// Picks the newest photo or video of the device's gallery, a folder in the app's data; there
	/// is no camera, so taking one fails.
	/// </summary>
	[Provides(typeof(IMediaPicker), Singleton = true)]
	public class MediaPicker : IMediaPicker
	{
		public static string GalleryPath => Directory.CreateDirectory(Path.Combine(global::Android.Content.Context.DataDirectory, "gallery")).FullName;

		protected Task<MediaFile> SelectAsync(params string[] extensions)
		{
			var file = new DirectoryInfo(GalleryPath).GetFiles()
				.Where(f => extensions.Contains(f.Extension.ToLowerInvariant()))
				.OrderByDescending(f => f.LastWriteTimeUtc)
				.FirstOrDefault();
			return Task.FromResult(file == null ? null : new MediaFile(file.FullName, file.OpenRead()));
		}

		public Task<MediaFile> SelectPhotoAsync(CameraMediaStorageOptions options)
		{
			return SelectAsync(".jpg", ".jpeg", ".png");
		}

		public Task<MediaFile> SelectVideoAsync(VideoMediaStorageOptions options)
		{
			return SelectAsync(".mp4", ".3gp", ".mov");
		}

		public Task<MediaFile> TakePhotoAsync(CameraMediaStorageOptions options)
		{
			return Task.FromException<MediaFile>(new NotSupportedException("No camera"));
		}

		public Task<MediaFile> TakeVideoAsync(VideoMediaStorageOptions options)
		{
			return Task.FromException<MediaFile>(new NotSupportedException("No camera"));
		}
	}
}
