/*
 * Declares one call that resizes the image at a full path within a maximum Size and returns a
 * string.
 */
using Xamarin.Forms;

namespace App.Platform.Media
{
	public interface IResizeImage {
		string Resize (string fullpath, Size maximumSize);
	}
}
