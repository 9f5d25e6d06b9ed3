/*
 * Command that casts its parameter to TIntent, passes it to a page through SetIntent, then pushes
 * that page onto the given navigation stack. Animation defaults to on and is fixed at
 * construction.
 */
using System;
using System.Windows.Input;


using App.Platform.Forms.Pages;

using Xamarin.Forms;

namespace App.Platform.Commands.Navigation
{
	public class NavigationCommand<TIntent, TPage>
		: ICommand
		where TPage : Page, IAsyncPage<TIntent>
	{
		protected TPage page;
		protected INavigation navigation;
		protected bool animated = true;

		public event EventHandler CanExecuteChanged = (a, b) => { };

		public NavigationCommand(INavigation navigation, TPage page = null, bool animated = true)
		{
			// With no page given, one is resolved from the XLabs container here, once, so every
			// later Execute pushes that same instance.
			this.page = page ?? XLabs.Ioc.Resolver.Resolve<TPage>();
			this.navigation = navigation;
			this.animated = animated;
			CanExecuteChanged(this, new EventArgs());
		}

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			// The cast throws if the parameter is not a TIntent.
			var intent = (TIntent) parameter;
			this.page.SetIntent(intent);
			this.navigation.PushAsync(this.page, this.animated);
		}
	}
}
