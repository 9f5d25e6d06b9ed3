/*
 * A web view subclass that adds no members of its own.
 */
using Xamarin.Forms;

namespace App.Platform.Forms.Controls
{
	public class ExtendedWebView : WebView
	{
	}
}
