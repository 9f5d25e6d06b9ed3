/*
 * Bottom toolbar whose command opens a submenu with two entries: the service packages page and the
 * client's service packages page, each reached by detail navigation. Entry titles are resolved
 * from Localization each time the menu is shown.
 */
using App.Platform.Forms.Pages;
using System;
using XLabs.Ioc;
using Xamarin.Forms;
using Member.Base.Pages.ServicePackage;
using Member.Base.Commands;

namespace Member.Base.Views
{
    public class ProductsBottomToolbar : BottomToolbar
    {
        public ProductsBottomToolbar() : base(new Command(ShowBottomMenu)) { }

        /// <summary>
        /// Static because an instance method cannot be referenced in the base constructor call.
        /// </summary>
        protected static async void ShowBottomMenu() {
            var submenu = new Submenu();

            submenu.Entries.Add(new Submenu.SubmenuItem {
                Title = Resolver.Resolve<Localization>().ServicePackagesPage.BottomTitle,
                Command = new DetailNavigationCommand<ServicePackagesPage>()
            });

            submenu.Entries.Add(new Submenu.SubmenuItem {
                Title = Resolver.Resolve<Localization>().ClientServicePackagesPage.BottomTitle,
                Command = new DetailNavigationCommand<ClientServicePackagesPage>()
            });

            await submenu.ShowAsync();
        }
    }
}
