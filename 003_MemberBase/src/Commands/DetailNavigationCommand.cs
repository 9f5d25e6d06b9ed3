/*
 * Menu navigation commands: DetailNavigationCommand asks the application resolved from the
 * container to show a page of type TPage as its detail page. Once that page exists, it is cast to
 * TPage and handed to an optional callback, so callers can set shared state before the page is
 * used.
 */
using System;
using Xamarin.Forms;
using XLabs.Ioc;

namespace Member.Base.Commands
{
    public class NavigationCommand<TPage> : System.Windows.Input.ICommand where TPage : Page
    {
        public NavigationCommand()
        {
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Always returns true, whatever the parameter.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public virtual void Execute(object parameter)
        {
            CanExecuteChanged(null, null);
            throw new NotImplementedException();
        }
    }

    public class DetailNavigationCommand<TPage> : NavigationCommand<TPage> where TPage : Page
    {
        protected Action<TPage> callback;

        public DetailNavigationCommand(Action<TPage> callback)
        {
            this.callback = callback;
        }

        public DetailNavigationCommand()
        {
        }

        public override void Execute(object parameter)
        {
            ((Application)Resolver.Resolve<App.Platform.Forms.Application>()).SetDetailPage(typeof(TPage), pageObject =>
            {
                // The parameterless constructor and a PageItem built without a callback leave this
                // null, so those commands only navigate.
                if (callback != null)
                {
                    callback((TPage)pageObject);
                }
            });
        }
    }
}
