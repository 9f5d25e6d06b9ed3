/*
 * Shows the configured Twitter account's timeline in the inherited web view. Each time the page
 * appears, it writes an HTML page with a timeline anchor and the widgets script. That script is
 * added only once per document and uses http or https to match the document's location.
 */
using XLabs.Ioc;
using Xamarin.Forms;
using App.Platform.Ioc.SimpleAdvancedInjector;
using Member.Base.Views;
using App.Platform.Forms.Pages;
using App.Platform.Forms.Controls;
using Member.Base.Api;
using System.Net.Http;
namespace Member.Base.Pages.Social
{
	[Provides(typeof(TwitterPage))]

	public class TwitterPage : SocialPage
	{
		public TwitterPage()
			: base()
		{

		}

		protected override void SetupControls()
		{
			base.SetupControls();
			this.BottomToolbar = new SocialBottomToolbar(this.Navigation)
			{
				Title = this.Localization.TwitterPage.Title
			};
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			int width = (int)this.WebView.Width;
			int height = (int)this.WebView.Height;
			try
			{
				// The account name is used twice, in the anchor's link and in data-screen-name.
				var twitter = Resolver.Resolve<Configuration>().Social.Twitter;
				// The width from the web view is set as the viewport width in the meta tag.
				this.WebView.Source = new HtmlWebViewSource
				{
					Html = "<html><head><style type=\"text/css\">body, iframe { padding: 0; margin: 0; }</style><meta name=\"viewport\" content=\"width=" + width + "\"/></head><body><a class=\"twitter-timeline\" data-chrome=\"nofooter\" href=\"https://twitter.com/" + twitter + "\" data-widget-id=\"YOUR_TWITTER_WIDGET_ID\" data-screen-name=\"" + twitter + "\"></a><script>!function(d,s,id){var js,fjs=d.getElementsByTagName(s)[0],p=/^http:/.test(d.location)?'http':'https';if(!d.getElementById(id)){js=d.createElement(s);js.id=id;js.src=p+\"://platform.twitter.com/widgets.js\";fjs.parentNode.insertBefore(js,fjs);}}(document,\"script\",\"twitter-wjs\");</script></body></html>"
				};
			}
			catch
			{
				//nop
			}
		}
	}
}
