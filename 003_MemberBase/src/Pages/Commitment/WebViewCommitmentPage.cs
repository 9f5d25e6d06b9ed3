/*
 * Commitment page that shows the confirmation text as HTML in a WebView, placed between the logo
 * and a row of accept and decline buttons. SetupControls creates the WebView and SetupLayout
 * arranges it. UpdateView wraps Confirmation.Text in a small HTML document with a zoomable
 * viewport and a Helvetica body font, then loads it. UpdateView relies on SetupControls having
 * created the WebView first.
 */
using App.Platform;
using XLabs.Ioc;
using Xamarin.Forms;
using App.Platform.Ioc.SimpleAdvancedInjector;

namespace Member.Base.Pages.Commitment
{
    [Provides(typeof(WebViewCommitmentPage))]
    public class WebViewCommitmentPage : BaseCommitmentPage
    {
        public WebViewCommitmentPage()
        {
        }

        protected WebView WebView { get; set; }

        protected override void SetupControls()
        {
			base.SetupControls();

            WebView = new WebView() { ClassId = "Text" };
        }

        /// <summary>
        /// Subclasses override this to return true, which puts Decline before Accept; the default
        /// keeps Accept first.
        /// </summary>
        protected virtual bool SwapButtons()
        {
           return false;
        }

        protected override void SetupLayout()
        {			
            Content = new StackLayout()
            {
                Children = {
                    LogoImage,
					WebView,
                    new StackLayout()
                    {
                        ClassId = "Buttons",
                        Children = {
							SwapButtons() ? DeclineButton : AcceptButton ,
							SwapButtons() ? AcceptButton : DeclineButton
                        }
                    }
                }
            };
        }


        public override void UpdateView()
        {
            base.UpdateView();

            var css = @"<style type=""text/css"" rel=""stylesheet"">
body { 
font-family: ""Helvetica""
}
</style>";

            // Confirmation.Text is inserted into the body as is, so any markup it contains is
            // rendered as HTML.
            var staticHTML = @"<!DOCTYPE html>
<html>
<head>
  <meta name=""viewport"" content=""user-scalable=yes, maximum-scale=10, minimum-scale=0.01"">
" + css + @"</head>

<body>
" + Confirmation.Text + @"
</body>

</html>";

            // A new source is built and assigned on every UpdateView call, replacing the previous
            // page.
            var source = new HtmlWebViewSource();
            source.Html = staticHTML;
            WebView.Source = source;
        }
    }
}
