/*
 * Command that casts its parameter to TIntent, hands it to a page through SetIntent, then shows
 * that page modally. The same page instance is kept and reused on every Execute.
 */
using System;
using System.Windows.Input;


using App.Platform.Forms.Pages;

using Xamarin.Forms;

namespace App.Platform.Commands.Navigation
{
	public class ModalNavigationCommand<TIntent, TPage>
		: ICommand
		where TPage : Page, IAsyncPage<TIntent>
	{
		protected TPage page;
		protected INavigation navigation;

		/// <summary>
		/// The empty default handler lets the constructor raise the event without a null check.
		/// </summary>
		public event EventHandler CanExecuteChanged = (a, b) => { };

		public ModalNavigationCommand(INavigation navigation, TPage page)
		{
			this.page = page;
			this.navigation = navigation;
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
			// The push is started but not awaited, so Execute returns before the page is shown.
			this.navigation.PushModalAsync(this.page);
		}
	}
}
