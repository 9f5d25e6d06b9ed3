/*
 * PreviewPage is a base for PDF previews whose PreviewPDF does nothing. WebViewPreviewPage builds
 * a full-size WebView when it is constructed. Its PreviewPDF passes the file's URL to an online
 * document viewer and sets the page title.
 */
using System;

using Xamarin.Forms;

namespace App.Platform.Forms.Pages.Documents
{
    // Concrete implementation is per-platform
    public class PreviewPage : ContentPage
    {
        public PreviewPage()
        {
        }

        public virtual void PreviewPDF(string title, string url)
        {
        }
    }

    public class WebViewPreviewPage : PreviewPage
    {
        public WebViewPreviewPage()
        {
            SetupUI();
        }

        protected WebView WebView { get; set; }

        protected void SetupUI(){
        	// The WebView is created in the constructor, so PreviewPDF can assign its Source at
        	// any later time.
        	WebView = new WebView(){HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand};
            var stack = new StackLayout(){ Children = { WebView }};
            Content = stack;
        }

        public override void PreviewPDF(string title, string url)
        {
            // EscapeDataString encodes the whole URL, including ':', '/', '?' and '&', so it stays
            // a single viewer parameter; for example, "a b" becomes "a%20b".
            WebView.Source = new UrlWebViewSource{Url = "https://docs.google.com/viewer?url=" + Uri.EscapeDataString(url)};
        	Title = title;
        }
    }
}
