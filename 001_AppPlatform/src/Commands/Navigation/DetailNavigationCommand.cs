/*
 * Implements a command that is always enabled. When it runs, it casts its parameter to an intent,
 * wraps the fixed detail page and that intent in a new AsyncNavigationPage, and puts the wrapper
 * in the master-detail page's Detail slot.
 */
using System;
using System.Windows.Input;
using App.Platform.Forms.Pages;
using Xamarin.Forms;

namespace App.Platform.Commands.Navigation
{
    public class DetailNavigationCommand<TIntent, TDetailPage> : ICommand where TDetailPage : Page, IAsyncPage<TIntent>
    {
        /// <summary>
        /// Starts with a no-op handler so that raising the event needs no null check.
        /// </summary>
        public event EventHandler CanExecuteChanged = (a, b) => { /* nop */ };

        protected TDetailPage page;
        protected MasterDetailPage masterDetailPage;

        public DetailNavigationCommand(MasterDetailPage masterDetailPage, TDetailPage page)
        {
            this.page = page;
            this.masterDetailPage = masterDetailPage;
            // Raised during construction, before any outside code can subscribe, so only the no-op
            // handler runs.
            this.CanExecuteChanged(this, new EventArgs());
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // A parameter of the wrong type throws InvalidCastException.
            TIntent intent = (TIntent) parameter;
            // Each run builds a new wrapper but reuses the same page instance.
            var template = new AsyncNavigationPage<TIntent, TDetailPage>(intent, page);
            masterDetailPage.Detail = template;
        }
    }
}
