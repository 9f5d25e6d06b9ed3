/*
 * Bottom toolbar whose left button opens a submenu with Facebook and Twitter entries. Each entry
 * switches pages using the INavigation passed to the constructor.
 */
using App.Platform.Forms.Pages;
using Xamarin.Forms;
using XLabs.Ioc;
using Member.Base.Commands;
using Member.Base.Pages.Social;
using Member.Base.Pages.Payment;

namespace Member.Base.Views
{
    public class SocialBottomToolbar : BottomToolbar
    {
        public INavigation navigation;

        /// <summary>
        /// Passes no command to the base class and wires the left button directly, because the
        /// handler needs the stored navigation.
        /// </summary>
        public SocialBottomToolbar(INavigation navigation) : base(null)
        {
            this.navigation = navigation;
            LeftButton.Command = new Command(ShowBottomMenu);
            LeftButton.IsVisible = true;
        }

        /// <summary>
        /// Builds the entries again on every tap, so the titles follow the current Localization.
        /// </summary>
        protected async void ShowBottomMenu() {
            var submenu = new Submenu();
            submenu.Entries.Add(new Submenu.SubmenuItem
            {
                Title = Resolver.Resolve<Localization>().FacebookPage.Title,
                Command = new SwitchNavigationCommand<FacebookPage>(navigation)
            });
            submenu.Entries.Add(new Submenu.SubmenuItem
            {
                Title = Resolver.Resolve<Localization>().TwitterPage.Title,
                Command = new SwitchNavigationCommand<TwitterPage>(navigation)
            });
            await submenu.ShowAsync();
        }
    }
}
