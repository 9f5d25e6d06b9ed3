/*
 * A styled StackLayout shown above other content through the resolved IOverlayManager: Show
 * registers it and lays it out at the origin, and Hide asks the manager to discard it.
 */
using Xamarin.Forms;
using XLabs.Ioc;
using App.Platform.Forms.FSS;

namespace App.Platform.Forms
{
    public class Overlay : StackLayout
    {
        public interface IOverlayManager
        {
            void NoticeOverlay(Overlay overlay);

            void DiscardOverlay(Overlay overlay);
        }

        protected Styler styler;

        public Overlay ()
        {
            // Styling comes from a Node built from the resolved Stylesheet, applied by a Styler
            // bound to this overlay.
            var node = Node.Create(Resolver.Resolve<Stylesheet>());
            styler = new Styler(this, node);
        }

        public object Renderer { get; set; }

        public void Show() {
            var overlayManager = Resolver.Resolve<IOverlayManager>();
            overlayManager.NoticeOverlay(this);

            Layout(new Rectangle(0,0, this.WidthRequest, this.HeightRequest));
        }

        public void Hide() {
            var overlayManager = Resolver.Resolve<IOverlayManager>();
            overlayManager.DiscardOverlay(this);
        }
    }
}
