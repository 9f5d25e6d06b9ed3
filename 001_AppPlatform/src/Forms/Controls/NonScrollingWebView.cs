/*
 * A WebView subclass that adds no behavior of its own; its constructor is empty.
 */
using Xamarin.Forms;

namespace App.Platform.Forms.Controls
{
	public class NonScrollingWebView : WebView
	{
		public NonScrollingWebView ()
		{
		}
	}
}
