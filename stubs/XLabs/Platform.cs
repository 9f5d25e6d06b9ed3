// Stand-in for XLabs.Platform (XLabs is not served): the device, display and media picker
// interfaces the app resolves; the Android side of the app implements them.
using System.IO;
using System.Threading.Tasks;

namespace XLabs.Platform.Device
{
	public interface IDisplay
	{
		int Height { get; }
		int Width { get; }
		double Scale { get; }
	}

	public interface IDevice
	{
		string Id { get; }
		IDisplay Display { get; }
	}
}

namespace XLabs.Platform.Services.Media
{
	public class CameraMediaStorageOptions
	{
	}

	public class VideoMediaStorageOptions
	{
	}

	public class MediaFile
	{
		public MediaFile(string path, Stream source)
		{
			Path = path;
			Source = source;
		}

		public string Path { get; }
		public Stream Source { get; }
	}

	public interface IMediaPicker
	{
		Task<MediaFile> SelectPhotoAsync(CameraMediaStorageOptions options);
		Task<MediaFile> TakePhotoAsync(CameraMediaStorageOptions options);
		Task<MediaFile> SelectVideoAsync(VideoMediaStorageOptions options);
		Task<MediaFile> TakeVideoAsync(VideoMediaStorageOptions options);
	}
}
