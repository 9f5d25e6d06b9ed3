/*
 * Shows the configured Facebook page in the inherited web view. Each time the page appears, it
 * builds an HTML page around the Facebook page plugin iframe, sized to the web view.
 */
using XLabs.Ioc;
using Xamarin.Forms;
using App.Platform.Ioc.SimpleAdvancedInjector;
using Member.Base.Views;
using App.Platform.Forms.Pages;
using App.Platform.Forms.Controls;
using Member.Base.Api;
namespace Member.Base.Pages.Social
{
	[Provides(typeof(FacebookPage))]
	public class FacebookPage : SocialPage
	{
		public FacebookPage()
			: base()
		{

		}

		protected override void SetupControls()
		{
			base.SetupControls();
			this.BottomToolbar = new SocialBottomToolbar(this.Navigation)
			{
				Title = this.Localization.FacebookPage.Title
			};
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// The size is read when the page appears. Before the first layout, Xamarin.Forms
			// reports -1, and that value then goes into the HTML and the plugin URL.
			int width = (int)this.WebView.Width;
			int height = (int)this.WebView.Height;
			try
			{
				// The configured Facebook value is appended to the page URL as it is.
				var facebook = Resolver.Resolve<Configuration>().Social.Facebook;
				this.WebView.Source = new HtmlWebViewSource
				{
					Html = "<html><head><style type=\"text/css\">body, iframe { padding: 0; margin: 0; }</style><meta name=\"viewport\" content=\"width=" + width + "\"/></head><body><iframe width=\"" + width + "px\" border=\"0\" height=\"" + height + "px\" src=\"https://www.facebook.com/v2.3/plugins/page.php?width=" + width + "px&height=" + height + "px&hide_cover=false&href=https://www.facebook.com/" + facebook + "&sdk=joey&show_facepile=true&show_posts=true&small_header\"></iframe></body></html>"
				};
			}
			catch
			{
				//nop
			}
		}
	}
}
