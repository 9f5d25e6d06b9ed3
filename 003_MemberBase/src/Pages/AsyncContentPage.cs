/*
 * Serves as the base for content pages. SetupUI builds each page in a fixed order of controls,
 * layout and then toolbar, so subclasses must create their controls before the layout and toolbar
 * code reads them. Each time the page appears, it reports its type name plus its title to the
 * resolved tracker. UpdateView, Reload and the Retry button of the default failure view all end in
 * SetIntent(null). The optional locations button shows the current location's code and opens
 * LocationsPage.
 */
namespace Member.Base.Pages
{
    using System.Threading.Tasks;
    using App.Platform.Forms.Pages;
    using XLabs.Ioc;
    using Xamarin.Forms;
    using Member.Base.Commands;
    using Member.Base.Pages.Trainers;
    using Member.Base.Views;
    using Member.Base.Api;
    using Member.Base.Analytics;
    using BottomToolbar = Views.BottomToolbar;
    using ContentPage = Xamarin.Forms.ContentPage;

    public class AsyncContentPage : AsyncPage<AsyncContentPageIntent>
    {
        public AsyncContentPage()
        {
        }

        protected Button ToolbarStarButton
        {
            get;
            set;
        }

        public Button ToolbarLocationsButton
        {
            get;
            set;
        }

        public BottomToolbar BottomToolbar
        {
            get;
            set;
        }

        /// <summary>
        /// Resolved on every access rather than cached.
        /// </summary>
        public Localization Localization
        {
            get { return Resolver.Resolve<Localization>(); }
        }

        public override void ReportAction(string action)
        {
            Resolver.Resolve<Tracker>().ReportAction(action);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            var pageName = GetType().Name;

            if (!string.IsNullOrEmpty(Title))
            {
                // For example, a TrainersPage titled Yoga is reported as "TrainersPage - Yoga";
                // with no title, only the type name is sent.
                pageName += " - " + Title;
            }

            ReportAction(pageName);
        }

        protected override Task LoadPageAsync()
        {
            return Task.FromResult(true);
        }

        protected override void SetupUI()
        {
            SetupControls();
            SetupLayout();
            SetupToolbar();
        }

        protected Button GetToolbarLocationsButton(bool locked)
        {
            if (locked)
            {
                return new Button
                {
                    ClassId = "ToolbarLockedLocationsButton", 
                };
            }

            var button = new Button
            {
                ClassId = "ToolbarLocationsButton",
                Command = new PushNavigationCommand<LocationsPage>(Navigation, null),
            };

            return button;
        }

        protected virtual void SetupControls()
        {
        }

        protected virtual void SetupLayout()
        {
        }

        protected virtual void SetupToolbar()
        {
            // The button is added only if a subclass created it in SetupControls and there is more
            // than one location to switch between.
            if ((ToolbarLocationsButton != null) && Resolver.Resolve<Locations>().All.Count > 1) {
                var toolbar = ToolbarElements;
                toolbar.Add(new StackLayout
                {
                    ClassId = "ToolbarButton",
                    Children = { ToolbarLocationsButton },
                });
            }
        }

        public override void UpdateView()
        {
            base.UpdateView();

            if (ToolbarLocationsButton != null) {
                ToolbarLocationsButton.Text = Resolver.Resolve<Locations>().Current.NameCode;
            }

            SetIntent(null);
        }

        public virtual void Reload()
        {
            // Retry buttons and subclass callbacks come through here, so overriding Reload changes
            // all of them. UpdateView and search edits still call SetIntent directly.
            SetIntent(null);
        }

        /// <summary>
        /// Replaces the whole Content and discards the page's own layout. List pages override this
        /// to keep their layout.
        /// </summary>
        protected override void OnPageFailed()
        {
            var layout = new StackLayout()
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };

            layout.Children.Add(new Label
            {
                Text = "Failed to load data",
                HorizontalTextAlignment = TextAlignment.Center,
            });

            layout.Children.Add(new Button()
            {
                Text = "Retry",
                Command = new Command(() => Reload()),
            });

            Content = layout;
        }

        /// <summary>
        /// Unpacks a localized alert into the title, text and single confirm button overload.
        /// </summary>
        protected Task DisplayAlert(Localization.AlertLocalization alertLocalization)
        {
            return DisplayAlert(alertLocalization.Title, alertLocalization.Text, alertLocalization.ConfirmButton);
        }
    }
}
