/*
 * Builds the app's side menu as a list of Item rows drawn with MenuCell; tapping a row runs that
 * row's Command. Subclasses must override SetupMenuItems to fill the list, because the base
 * version throws. SetupLayout then stacks the list above an optional version label, and relies on
 * List and VersionLabel already being set by SetupControls. An entry either navigates straight to
 * a detail page (PageItem) or opens a Submenu overlay of choices (SubmenuItem).
 * PageItemWithServiceCategories chooses between the two from a section's configured service
 * categories and records the chosen category as current.
 */
using System;
using App.Platform.Forms.Controls;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Member.Base.Commands;
using Member.Base.Api;
using XLabs.Ioc;
using App.Platform.Ioc.SimpleAdvancedInjector;
using Member.Base.Cells;
using Member.Base.Api.Models.MobileApplications.Settings;
using Member.Base.Api.Models.Serialize.MobileApplicationSection;
using Setting = Member.Base.Api.Models.Serialize.MobileApplicationSection.Section;
using Member.Base.Api.Models.Serialize.ServiceCategory;
using Member.Base.Views;

namespace Member.Base.Pages.Menu
{
    [Provides(typeof(MenuPage))]
    public class MenuPage : AsyncContentPage
    {
        public Xamarin.Forms.ListView List { get; set; }

        public Label VersionLabel { get; set; }

        public MenuPage()
        {
            Title = "Menu";
            // The menu icon is set only on iOS.
            if (Device.OS == TargetPlatform.iOS)
            {
                Icon = "Images/Menu Button.png";
            }
        }

        protected override void SetupControls()
        {
            List = new App.Platform.Forms.Controls.ListView();
            // Called after List is created, so an override can add rows to it.
            SetupMenuItems();
            List.ItemTapped += (sender, e) =>
            {
                // Every row must be an Item; any other object makes this cast throw.
                var item = (Item)e.Item;
                item.Command.Execute(null);
            };

            List.ItemTemplate = new DataTemplate(typeof(MenuCell));
            List.SeparatorVisibility = SeparatorVisibility.None;

            // SetupLayout asks ShowVersion again, so an override must give the same answer both
            // times; otherwise a null VersionLabel would be added to the layout.
            if (ShowVersion())
            {
                VersionLabel = new Label
                {
                    ClassId = "Version",
                    Text = string.Format(Localization.MenuPage.VersionLabelFormat, Resolver.Resolve<Configuration>().Version)
                };
            }
        }

        protected override void SetupLayout()
        {
            var stack = new StackLayout();
            stack.Children.Add(List);
            Content = stack;

            if (ShowVersion())
            {
                // Content was set to stack just above, so this cast cannot return null here. The
                // version stack is appended below the list.
                var rootStack = (Content as StackLayout);
                var children = rootStack.Children;

                stack = new StackLayout();
                stack.ClassId = "Version";
                stack.Children.Add(VersionLabel);
                children.Add(stack);
            }
        }

        protected virtual void SetupMenuItems()
        {
            throw new NotImplementedException();
        }

        protected virtual bool ShowVersion()
        {
            return true;
        }

        protected Item PageItemWithServiceCategories<TPage>(Setting section, string title)
            where TPage : Page
        {
            Item item = null;
            // First throws if no configured section matches, so every section passed in must exist
            // in the settings response.
            var serviceCategories = Resolver.Resolve<Base.Api.Models.MobileApplications.Settings.Response>().Sections.First(x => x.Section == section).ServiceCategories;

            // Example: with 3 categories the entry becomes a submenu of 3 buttons. Each button
            // opens the same TPage and makes its own category current. With 0 or 1 categories the
            // entry opens the page directly.
            if (serviceCategories.Count > 1)
            {
                item = new SubmenuItem
                {
                    Entries = serviceCategories.Select(x => new Submenu.SubmenuItem
                            {
                                Title = x.NameInMemberApp,
                                Command = new DetailNavigationCommand<TPage>(page =>
                                {
                                    Resolver.Resolve<ServiceCategories>().Current = x;
                                })
                            }
                    ).ToList()
                };
            }
            else
            {
                item = new PageItem<TPage>(page =>
                {
                    // With no categories FirstOrDefault yields null, which clears the current
                    // category.
                    Resolver.Resolve<ServiceCategories>().Current = serviceCategories.FirstOrDefault();
                });
            }
            // Both branches share this title. Submenu buttons use category names instead.
            item.Title = title;
            return item;
        }
    }

    public abstract class Item
    {
        protected Item()
        {
        }

        /// <summary>
        /// Run with a null parameter when the row is tapped.
        /// </summary>
        public System.Windows.Input.ICommand Command { get; set; }
        public string Title { get; set; }
        public string Image { get; set; }
        public string StyleId { get; set; }
        public string ClassId { get; set; }
        public override string ToString()
        {
            return Title;
        }
    }

    public class PageItem<T> : Item where T : Xamarin.Forms.Page
    {
        public PageItem(Action<T> callback = null)
        {
            // The callback runs only after the page has been created.
            Command = new DetailNavigationCommand<T>(callback);
        }
    }

    public class SubmenuItem : Item
    {
        public List<Submenu.SubmenuItem> Entries { get; set; } = new List<Submenu.SubmenuItem>();

        public SubmenuItem()
        {
            Command = new Command(async () =>
            {
                // Entries is read when the command runs, not when it is built, so entries assigned
                // after construction are shown.
                await ShowOverlayWithOptions();
            });
        }

        async public Task ShowOverlayWithOptions()
        {
            // A new overlay is built on every tap.
            var submenu = new Submenu
            {
                Entries = Entries
            };
            await submenu.ShowAsync();
        }
    }
}
