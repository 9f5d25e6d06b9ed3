using App.Platform.Ioc.SimpleAdvancedInjector;

namespace App.Platform.Android.Pages.Documents
{
	/// <summary>
	/// Android's document preview: its web view can't render a PDF itself, so the document opens in the
	/// online viewer.
	/// </summary>
	[Provides(typeof(App.Platform.Forms.Pages.Documents.PreviewPage))]
	public class PreviewPage : App.Platform.Forms.Pages.Documents.WebViewPreviewPage
	{
	}
}
