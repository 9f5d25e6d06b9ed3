/*
 * Executing resolves a fresh page of type TPage, lets an optional lambda configure it, refreshes
 * its view and pushes it onto the given navigation stack.
 */
using System;
using App.Platform.Forms.Pages;
using XLabs.Ioc;
using Xamarin.Forms;
using ContentPage = App.Platform.Forms.Pages.ContentPage;

namespace Member.Base.Commands
{
	public class PushNavigationCommand<TPage> : NavigationCommand<TPage>
		where TPage:ContentPage
	{
		protected Action<TPage> lambda;
		protected INavigation navigation;

		public PushNavigationCommand (INavigation navigation, Action<TPage> lambda = null) 
		{
			this.navigation = navigation;
			this.lambda = lambda;
		}
		public override void Execute (object parameter)
		{
			var page = Resolver.Resolve<TPage> ();
			if (lambda != null){
				// Runs before UpdateView, so values the lambda sets, such as a page model, appear
				// in the first render.
				lambda(page);
            }
            page.UpdateView();
			navigation.PushAsync (page);
		}



	}
}
