/*
 * Shows a login page whose single button opens the configured OAuth address on the device, so
 * sign-in happens outside this page. The constructor registers the instance in the dependency
 * container as ILoginPage, so other code can resolve the current login page and call LockScreen or
 * UnlockScreen on it. SetupControls builds the button inside a LoadingStackLayout. SetupLayout
 * must run after it because it places that container. Both lock methods only change the
 * container's IsLoading flag.
 */
namespace Member.Base.Pages.Auth
{
    using Api;
    using App.Platform.Forms.Controls;
    using App.Platform.Ioc.SimpleAdvancedInjector;
    using System;
    using XLabs.Ioc;
    using Xamarin.Forms;

    /// <summary>
    /// Defines an OAuth login content page
    /// </summary>
    [Provides(typeof(OAuthLoginPage))]
    public class OAuthLoginPage
        : BaseLoginPage
    {
        /// <summary>
        /// Initializes a new instance of the OAuthLoginPage class
        /// </summary>
        public OAuthLoginPage()
            : base()
        {
            /* adding this to the resolver */
            Resolver.Resolve<IDependencyContainer>().Register<ILoginPage>(this);
        }

        /// <summary>
        /// Gets or sets the login button
        /// </summary>
        public Button LoginButton
        { get; set; }

        /// <summary>
        /// Gets or sets the login button loading container
        /// </summary>
        public LoadingStackLayout LoginButtonLoadingStackLayout
        { get; set; }

        /// <summary>
        /// Sets up the controls
        /// </summary>
        protected override void SetupControls()
        {
            // Tapping runs LogIn synchronously and changes no state of this page.
            this.LoginButton = new Button
            {
                Text = "GET STARTED",
                Command = new Command(LogIn)
            };

            this.LoginButtonLoadingStackLayout = new LoadingStackLayout
            {
                Children =
                {
                    this.LoginButton
                }
            };
        }

        /// <summary>
        /// Setups the layout
        /// </summary>
        protected override void SetupLayout()
        {
            var relativeLayout = new RelativeLayout();

            var formsLayout = new StackLayout
            {
                Children =
                {
                    this.LoginButtonLoadingStackLayout
                }
            };

            var backgroundImage = new Image
            {
            };

            // Both children are pinned at the parent's origin with its full width and height.
            // RelativeLayout draws children in the order they are added, so the form layout added
            // next sits on top of this image.
            relativeLayout.Children.Add(
                backgroundImage,
                Constraint.RelativeToParent((p) => { return 0; }),
                Constraint.RelativeToParent((p) => { return 0; }),
                Constraint.RelativeToParent((p) => { return p.Width; }),
                Constraint.RelativeToParent((p) => { return p.Height; })
            );

            relativeLayout.Children.Add(
                formsLayout,
                Constraint.RelativeToParent((p) => { return 0; }),
                Constraint.RelativeToParent((p) => { return 0; }),
                Constraint.RelativeToParent((p) => { return p.Width; }),
                Constraint.RelativeToParent((p) => { return p.Height; })
            );

            Content = relativeLayout;
        }

        /// <summary>
        /// Logs the user in
        /// </summary>
        protected void LogIn()
        {
            // new Uri throws UriFormatException if the configured value is not an absolute URI.
            // Otherwise the platform handles the address and this method returns at once.
            Device.OpenUri(new Uri(Resolver.Resolve<Configuration>().OAuthURL));
        }

        #region ILoginPage implementation

        /// <summary>
        /// Reached through ILoginPage; it changes only the IsLoading state of the container around
        /// the button and leaves other controls as they are.
        /// </summary>
        public override void LockScreen()
        {
            LoginButtonLoadingStackLayout.IsLoading = true;
        }

        public override void UnlockScreen()
        {
            LoginButtonLoadingStackLayout.IsLoading = false;
        }

        #endregion
    }
}
