/*
 * Extends the linked-clients toolbar with a service-category picker on its left button. The
 * constructor reads the categories of the given section from the resolved app settings, and First
 * throws if that section is absent. Choosing an entry stores the category in the resolved
 * ServiceCategories.Current and then runs OnServiceCategoryChanged, if it is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Member.Base.Api;
using XLabs.Ioc;
using Xamarin.Forms;
using Member.Base.Api.Models.Serialize;
using ServiceCategory = Member.Base.Api.Models.Serialize.ServiceCategory;
using MobileApplicationSection = Member.Base.Api.Models.Serialize.MobileApplicationSection;

namespace Member.Base.Views.BottomToolbars
{
    public class ServiceCategoryAndLinkedClientsBottomToolbar : LinkedClientsBottomToolbar
    {
        protected List<ServiceCategory.Index> serviceCategories;
        /// <summary>
        /// Optional callback, run after the current category has been replaced.
        /// </summary>
        public Action OnServiceCategoryChanged;

        public ServiceCategoryAndLinkedClientsBottomToolbar(MobileApplicationSection.Section section) : base()
        {
            serviceCategories = Resolver.Resolve<Api.Models.MobileApplications.Settings.Response>().Sections.First(x => x.Section == section).ServiceCategories;
            LeftButton.Command = new Command(ShowServiceCategoriesPopup);
            // The picker is hidden when there is nothing to choose, for example when the section
            // has a single category.
            LeftButton.IsVisible = serviceCategories.Count > 1;
            LeftButton.StyleId = "Service Category BottomToolbar Button";
        }

        protected async void ShowServiceCategoriesPopup()
        {
            // Each entry's command captures its own category, so a tap selects exactly the
            // category that was shown.
            var submenu = new Submenu
            {
                Title = string.Empty,
                Entries = 
                    serviceCategories
                        .Select(x => new Submenu.SubmenuItem
                        {
                            Title = x.NameInMemberApp, 
                            Command = new Command(() => ServiceCategoryChanged(x))
                        })
                        .ToList()
            };
            await submenu.ShowAsync();
        }

        protected void ServiceCategoryChanged(ServiceCategory.Index serviceCategory)
        {
            // Current is set before the callback runs, so the handler reads the new category.
            Resolver.Resolve<ServiceCategories>().Current = serviceCategory;
            if (OnServiceCategoryChanged != null) OnServiceCategoryChanged();
        }
    }
}
