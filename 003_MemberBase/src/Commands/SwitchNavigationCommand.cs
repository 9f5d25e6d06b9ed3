/*
 * Replaces the page on top of the navigation stack with a newly resolved TPage, first set up by
 * the optional lambda, without adding to the stack depth.
 */
using System;
using System.Linq;

using Xamarin.Forms;
using App.Platform.Forms.Pages;
using XLabs.Ioc;
namespace Member.Base.Commands
{
	public class SwitchNavigationCommand<TPage> : NavigationCommand<TPage>
		where TPage : App.Platform.Forms.Pages.ContentPage
	{
		protected Action<TPage> lambda;
		protected INavigation navigation;

		public SwitchNavigationCommand(INavigation navigation, Action<TPage> lambda = null)
		{
			this.navigation = navigation;

			this.lambda = lambda;
		}

		public override void Execute(object parameter)
		{
			TPage page = Resolver.Resolve<TPage>();

			if (this.lambda != null)
				this.lambda(page);

			page.UpdateView ();
			// The new page is inserted under the current top and then that top is popped without
			// animation. The new page takes its place, so Back skips the replaced page.
			this.navigation.InsertPageBefore(page, this.navigation.NavigationStack.Last());
			this.navigation.PopAsync(false);
		}
	}
}
