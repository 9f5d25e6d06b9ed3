/*
 * Adds a two-line text label over the base getting-started layout. SetupControls creates the label
 * and SetupLayout places it. SetupLayout therefore relies on SetupControls having run first.
 */
namespace Member.OBDAVO.Pages.Auth
{
    using Xamarin.Forms;
    using Member.Brasalia;
    using App.Platform.Ioc.SimpleAdvancedInjector;

    [Provides(typeof(Base.Pages.Auth.GettingStartedPage))]
    public class GettingStartedPage : Base.Pages.Auth.GettingStartedPage
    {
        public Label TextLabel
        {
            get;
            set;
        }

        protected override void SetupControls()
        {
            base.SetupControls();

            this.TextLabel = new Label() {
                Text = "THE PEOPLE'S\nGYM",
                ClassId = "TopLabel",
            }; 
        }

        protected override void SetupLayout()
        {
            // The base content must be a RelativeLayout; otherwise the cast below gives null and
            // adding the label throws.
            base.SetupLayout();

            int padding = 10;
            // OnPlatform takes the iOS, Android and Windows Phone values in that order, so iOS
            // gets 30 and the others 10. On a 320-wide parent the label sits at x 10, is 300 wide
            // and 100 high.
            int topPadding = Device.OnPlatform(20 + padding, padding, padding);

            (this.Content as RelativeLayout).Children.Add(this.TextLabel,
                xConstraint: Constraint.RelativeToParent(p => padding),
                yConstraint: Constraint.RelativeToParent(p => topPadding),
                widthConstraint: Constraint.RelativeToParent(p => p.Width - 2 * padding),
                heightConstraint: Constraint.RelativeToParent(p => 100)
            );
        }
    }
}
