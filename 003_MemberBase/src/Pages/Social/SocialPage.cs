/*
 * Shows a WebView that fills the page above the inherited bottom toolbar. SetupControls creates
 * the view, and SetupLayout stacks it with BottomToolbar.
 */
using Xamarin.Forms;

namespace Member.Base.Pages.Social
{
    public class SocialPage : AsyncContentPage
    {
        public SocialPage()
        {
        }

        public WebView WebView { get; set; }

        protected override void SetupControls()
        {
            base.SetupControls();
            WebView = new WebView { VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand};
        }

        protected override void SetupLayout()
        {
            base.SetupLayout();

            // Zero spacing keeps the web content flush against the toolbar below it.
            var stack = new StackLayout { Spacing = 0 };
            stack.Children.Add(WebView);
            base.Content = stack;
            (base.Content as StackLayout).Children.Add(BottomToolbar);
        }
    }
}
