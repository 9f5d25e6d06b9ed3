/*
 * Provides a searchable list page whose rows are cells of type CellType taken from the IoC
 * resolver. SetupControls creates the search bar, list, spinner and failure view, the inherited
 * SetupUI lays them out, and then the header and footer hooks run. The loading, loaded and failed
 * hooks switch the footer between a spinner and a retry view, and size the footer to the list's
 * visible height while no rows are shown. Subclasses supply rows by setting ListView.ItemsSource
 * and react to taps by overriding OnItemTapped.
 */
namespace Member.Base.Pages
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using App.Platform.Forms.Controls;
    using App.Platform.Forms.Pages;
    using Cells;
    using Commands;
    using Views;
    using XLabs.Ioc;
    using Xamarin.Forms;
    using SearchBar = App.Platform.Forms.Controls.SearchBar;
    using ListView = App.Platform.Forms.Controls.ListView;

    public class AsyncBaseListViewPage<CellType> : AsyncContentPage
        where CellType : class
    {
        protected bool doubleTapGuard;
        /// <summary>
        /// Becomes true on the first successful load and is not cleared in this class, so
        /// OnAppearing stops resizing the footer after that.
        /// </summary>
        protected bool pageLoaded;

        public AsyncBaseListViewPage()
        {
        }

        public Xamarin.Forms.SearchBar SearchBar
        {
            get;
            set;
        }

        public ListView ListView
        {
            get;
            set;
        }

        public ActivityIndicator ActivityIndicator
        {
            get;
            set;
        }

        public PageLoadFailedView PageLoadFailedView
        {
            get;
            set;
        }

        protected override void SetupUI()
        {
            // The order matters because base.SetupUI runs SetupControls, which creates ListView,
            // before the header and footer hooks use it.
            base.SetupUI();
            SetupListViewHeader();
            SetupListFooter();
        }

        protected override void SetupControls()
        {
            SearchBar = new SearchBar();
            SearchBar.TextChanged += (sender, e) => {
                // Any edit to the search text makes the same SetIntent(null) call that Reload
                // makes.
                SetIntent(null);
            };

            ListView = new ListView();
            ListView.ItemTapped += async (sender, e) => {
                // Ignores further taps until the current handler finishes, so one tap cannot push
                // a page twice. The guard is cleared even if OnItemTapped throws.
                if (!doubleTapGuard) {
                    doubleTapGuard = true;
                    try {
                        await OnItemTapped(e.Item);
                    } finally {
                        doubleTapGuard = false;
                    }
                }
            };

            ListView.VerticalOptions = LayoutOptions.FillAndExpand;
            ListView.SeparatorVisibility = SeparatorVisibility.None;
            // Each row gets its cell from the resolver rather than from a constructor.
            ListView.ItemTemplate = new DataTemplate(() => Resolver.Resolve<CellType>());

            // IsRunning stays true, so only IsVisible turns the spinner on and off.
            ActivityIndicator = new ActivityIndicator()
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                IsRunning = true,
                IsVisible = false,
            };

            PageLoadFailedView = new PageLoadFailedView();
            PageLoadFailedView.Button.Command = new Command(() => Reload());
        }

        protected override void SetupLayout()
        {
            Content = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    ListView
                }
            };

            if (BottomToolbar != null)
            {
                (Content as StackLayout).Children.Add(BottomToolbar);
            }

        }

        protected virtual void SetupListViewHeader()
        {
        }

        protected virtual void SetupListFooter()
        {
            ListView.Footer = new StackLayout() {
                Padding = new Thickness(0, 0, 0, 1),
                Spacing = 0,
                Children = {
                    ActivityIndicator,
                    PageLoadFailedView,
                }
            };
        }

        protected override void OnPageLoading()
        {
            ListView.ItemsSource = null;
            UpdateListViewFooterHeight();
            ActivityIndicator.IsVisible = true;
            PageLoadFailedView.IsVisible = false;
        }

        protected override void OnPageLoaded()
        {
            pageLoaded = true;
            ActivityIndicator.IsVisible = false;
            PageLoadFailedView.IsVisible = false;

            // Once rows are shown, the footer shrinks to zero height so it stops filling the space
            // it was given during loading.
            if (ListView.Footer != null)
            {
                (ListView.Footer as StackLayout).HeightRequest = 0;
            }
        }

        /// <summary>
        /// Overrides the base failure handling, which replaces Content, without calling it. The
        /// list and header therefore stay in place, and only the footer shows the retry view.
        /// </summary>
        protected override void OnPageFailed()
        {
            ListView.ItemsSource = null;
            UpdateListViewFooterHeight();
            ActivityIndicator.IsVisible = false;
            PageLoadFailedView.IsVisible = true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (!pageLoaded)
            {
                UpdateListViewFooterHeight();
            }
        }

        /// <summary>
        /// Sizes the footer to the visible area below the header. For example, a list height of
        /// 600, a header of 44 and a keyboard of 250 give 306, so the spinner or retry view centers
        /// in the empty space.
        /// </summary>
        protected void UpdateListViewFooterHeight()
        {
            var headerHeight = (ListView.Header != null) ? (ListView.Header as View).Height : 0;

            if (ListView.Footer != null)
            {
                (ListView.Footer as StackLayout).HeightRequest = ListView.Height - headerHeight - KeyboardHeight;
            }
        }

        protected virtual Task OnItemTapped(object item)
        {
            return Task.FromResult(false);
        }
    }
}
