/*
 * A search bar subclass that adds nothing to the Xamarin.Forms one.
 */
namespace App.Platform.Forms.Controls
{
	public class SearchBar : Xamarin.Forms.SearchBar
	{
	}
}
