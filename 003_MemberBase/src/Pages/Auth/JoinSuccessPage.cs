/*
 * Registers a page with the injector whose only content is a background image filling a relative
 * layout. SetupLayout depends on SetupControls having already created BackgroundImageControl.
 */
using Xamarin.Forms;


using App.Platform.Ioc.SimpleAdvancedInjector;

namespace Member.Base.Pages.Auth
{
    [Provides(typeof(JoinSuccessPage))]
    public class JoinSuccessPage : AsyncContentPage
    {
        public JoinSuccessPage()
        {
        }


        /// <summary>
        /// Background Image.
        /// </summary>
        public Image BackgroundImageControl
        {
            get;
            set;
        }

        protected override void SetupControls()
        {
            base.SetupControls();

            BackgroundImageControl = new Image();
        }


		protected override void SetupLayout()
		{
			base.SetupLayout();

			// The image's Y is 0 minus KeyboardHeight, so the image moves up by that amount: a
			// KeyboardHeight of 300 places its top edge at -300.
			Content = new RelativeLayout();

			(Content as RelativeLayout).Children.Add(
				BackgroundImageControl,
				Constraint.RelativeToParent(
					(parent) => { return 0; }
				),
				Constraint.RelativeToParent(
					(parent) => { return 0 - KeyboardHeight; }
				),
				Constraint.RelativeToParent(
					(parent) => { return parent.Width; }
				),
				Constraint.RelativeToParent(
					(parent) => { return parent.Height; }
				)
			);
		}
    }
}
