/*
 * Declares one call that takes an image's full path and returns a string path.
 */
namespace App.Platform.Media
{
	public interface INormalizeImageOrientation {
		string NormalizeImage (string fullpath);
	}
}
