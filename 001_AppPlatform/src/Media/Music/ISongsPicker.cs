/*
 * Declares a picker that, given a navigation object and the current selection of ids,
 * asynchronously returns string ids.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using App.Platform.Media.Audio;

namespace App.Platform.Media.Music
{
	public interface ISongsPicker
	{
		Task<IEnumerable<string>> PickSongsAsync (INavigation navigation, IEnumerable<string> selection);
	}
}
