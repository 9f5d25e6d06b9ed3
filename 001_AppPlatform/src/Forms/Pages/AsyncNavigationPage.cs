/*
 * Wraps a root page in a navigation stack and hands that page its intent during construction.
 */
namespace App.Platform.Forms.Pages
{
    using Xamarin.Forms;

    public class AsyncNavigationPage<TIntent, TRootPage> : NavigationPage
		where TRootPage : Page, IAsyncPage<TIntent>
    {
		public AsyncNavigationPage(TIntent intent, TRootPage page)
			: base(page)
		{
			// The base constructor has already run, so the intent is set after the page became
			// root.
			page.SetIntent(intent);
		}
    }
}
