/*
 * Shows one announcement category. The navigating page supplies the category through Model, and
 * UpdateView sets the localized title.
 */
using System;
using App.Platform.Forms;
using App.Platform.Ioc.SimpleAdvancedInjector;
using Member.Base.Api;
using Member.Base.Api.Models.Serialize.AnnouncementCategory;
using Member.Base.Pages;
using Xamarin.Forms;
using XLabs.Ioc;

namespace Member.Base.Pages.Announcement
{
    [Provides(typeof(AnnouncementCategoryPage))]
    public class AnnouncementCategoryPage : AsyncContentPage
    {
        public AnnouncementCategoryPage()
        {
        }
        /// <summary>
        /// Assigned by the navigation command before the page is pushed.
        /// </summary>
        public Index Model { get; set; }

        public override void UpdateView()
        {
            this.Title = Localization.AnnouncementCategoryPage.Title;
            base.UpdateView();
        }
    }
}
