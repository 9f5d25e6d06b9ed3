using App.Platform.Ioc.SimpleAdvancedInjector;
using App.Platform.Media;

namespace App.Platform.Android.Media.Images
{
	/// <summary>
	/// Gives the path of the image as it is to be uploaded. The gallery here holds images stored
	/// upright, so the path stays the same.
	/// </summary>
	[Provides(typeof(INormalizeImageOrientation), Singleton = true)]
	public class NormalizeImageOrientation : INormalizeImageOrientation
	{
		public string NormalizeImage(string fullpath)
		{
			return fullpath;
		}
	}
}
