/*
 * Command that passes its parameter to a page as intent and then hands that page to SetMainPage on
 * the application.
 */
using System;
using System.Windows.Input;

using App.Platform.Forms;
using App.Platform.Forms.Pages;

using Xamarin.Forms;


namespace App.Platform.Commands.Navigation
{
	public class RootNavigationCommand<TIntent, TPage>
		: ICommand
		where TPage : Page, IAsyncPage<TIntent>
	{
		protected TPage page;

		public event EventHandler CanExecuteChanged = (a, b) => { };

		public RootNavigationCommand(TPage page = null)
		{
			// The page is resolved once at construction unless supplied, so every Execute reuses
			// it.
			this.page = page ?? XLabs.Ioc.Resolver.Resolve<TPage>();
			CanExecuteChanged(this, new EventArgs());
		}

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			var intent = (TIntent) parameter;
			this.page.SetIntent(intent);
			// The Application is resolved on each Execute, so it only needs to be registered by
			// the time the command runs.
			XLabs.Ioc.Resolver.Resolve<App.Platform.Forms.Application>().SetMainPage(this.page);
		}
	}
}
