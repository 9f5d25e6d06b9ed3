/*
 * Lists announcement categories with a search bar and a starred filter. LoadPageAsync sends the
 * search text and ShowStarred as filters, then binds the returned categories to the list. Tapping
 * a row pushes AnnouncementCategoryPage with that category as its Model.
 */
using App.Platform.Api;
using App.Platform.Forms;
using App.Platform.Ioc.SimpleAdvancedInjector;
using Member.Base.Api.Controllers.Media;
using Member.Base.Api.Models.AnnouncementCategories.Index;
using Member.Base.Api.Models.Serialize.AnnouncementCategory;
using Member.Base.Cells;
using Member.Base.Commands;
using Member.Base.Pages.Announcement;
using Xamarin.Forms;

namespace Member.Base.Pages.Announcement
{
    [Provides( typeof( AnnouncementCategoriesPage ) )]
    public class AnnouncementCategoriesPage : AsyncStarredListViewPage<AnnouncementCategoryCell>
    {
        public AnnouncementCategoriesPage()
        {

        }

        public override void UpdateView()
        {
            this.Title = Localization.AnnouncementCategoriesPage.Title;
            SearchBar.Placeholder = Localization.AnnouncementCategoriesPage.SearchPlaceholder;
            base.UpdateView();
        }

        /// <summary>
        /// The page's Model is set in the initializer before the push, so the page has its data
        /// when shown; the completed Task's value is unused.
        /// </summary>
        protected override System.Threading.Tasks.Task OnItemTapped( object item )
        {
            new PushNavigationCommand<AnnouncementCategoryPage>( Navigation, page => { page.Model = item as Index; } ).Execute( null );
            return System.Threading.Tasks.Task.FromResult( false );
        }

        protected override void SetupListViewHeader()
        {
            // Putting the search bar in the header makes it scroll with the list.
            ListView.Header = SearchBar;
        }

        protected override async System.Threading.Tasks.Task LoadPageAsync()
        {
            var request = PrepareRequest();
            var response = await new AnnouncementCategoriesController().IndexAsync(request);

            // On any status other than Ok the method throws before touching ItemsSource, so the
            // previous list stays in place.
            if (response.StatusCode != StatusCode.Ok)
            {
                throw new System.Exception();
            }
            ListView.ItemsSource = response.AnnouncementCategories;
        }

        /// <summary>
        /// Virtual so subclasses can change the filters; this version excludes overall and disabled
        /// categories.
        /// </summary>
        protected virtual Request PrepareRequest()
        {
            return new Request
            {
                UnifiedFilters = new Request.UnifiedFiltersHash
                {
                    Fulltext   = SearchBar.Text,
                    IsOverallCategory = false,
                    Starred    = ShowStarred,
                    Disabled   = false
                }
            };
        }
    }
}
