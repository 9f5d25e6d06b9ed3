using App.Platform.Forms;
using App.Platform.Ioc.SimpleAdvancedInjector;
using ViewGroup = global::Android.Views.ViewGroup;

namespace App.Platform.Android.Renderers
{
	/// <summary>
	/// Shows an overlay through its own renderer over the activity's content, and takes it away.
	/// </summary>
	[Provides(typeof(Overlay.IOverlayManager), Singleton = true)]
	public class OverlayManager : Overlay.IOverlayManager
	{
		public void NoticeOverlay(Overlay overlay)
		{
			var renderer = Xamarin.Forms.Platform.Android.Platform.CreateRenderer(overlay);
			overlay.Renderer = renderer;
			((global::Android.App.Activity)Xamarin.Forms.Forms.Context).AddContentView((ViewGroup)renderer, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
		}

		public void DiscardOverlay(Overlay overlay)
		{
			var view = (ViewGroup)overlay.Renderer;
			view?.Parent?.RemoveView(view);
		}
	}
}
