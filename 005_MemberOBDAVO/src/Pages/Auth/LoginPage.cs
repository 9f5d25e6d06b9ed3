/*
 * Customises the login page with a full-size image tagged BlurredBackgroundImage. SetupControls
 * creates that image and the logo image. SetupLayout stacks the image behind the existing content,
 * and the start animation fades it in.
 */
namespace Member.OBDAVO.Pages.Auth
{
	using Xamarin.Forms;
	using App.Platform.Ioc.SimpleAdvancedInjector;

	[Provides(typeof(Base.Pages.Auth.LoginPage))]
	public class LoginPage : Base.Pages.Auth.LoginPage
	{
		public LoginPage()
			: base()
		{
		}

		public Image BlurredBackgroundImage
		{
			get;
			set;
		}

		protected override void SetupControls()
		{
			base.SetupControls();

			this.BlurredBackgroundImage = new Image() {
				ClassId = "BlurredBackgroundImage"
			};

			this.LogoImage = new Image ()
			{
				ClassId = "LogoImage"
			};
		}

		/// <summary>
		/// The image is first added on top, then lowered to the back, and then
		/// BackgroundImageControl is lowered beneath it. The result is the background image at the
		/// bottom, the blurred image above it, and the other controls over both.
		/// </summary>
		protected override void SetupLayout()
		{
			base.SetupLayout();

			(this.Content as RelativeLayout).Children.Add(this.BlurredBackgroundImage, 
				xConstraint: Constraint.RelativeToParent((parent) =>{ return 0; }),
				yConstraint: Constraint.RelativeToParent((parent) =>{ return 0; }),
				widthConstraint: Constraint.RelativeToParent((parent) =>{ return parent.Width; }),
				heightConstraint: Constraint.RelativeToParent((parent) =>{ return parent.Height; })
			);

			(this.Content as RelativeLayout).LowerChild (this.BlurredBackgroundImage);
			(this.Content as RelativeLayout).LowerChild (this.BackgroundImageControl);
		}

		protected override void ApplyStartAnimation()
		{
			// Animate drives t from 0 to 1, updating every 16 ms over 1000 ms, so the blurred
			// image fades from fully transparent to opaque over one second.
			this.BlurredBackgroundImage.Animate ("StartAnimation", //animation name 
				(t) => { this.BlurredBackgroundImage.Opacity = t; }, //update method --> (delta) this.BlurredBackgroundImage.Opacity = delta
				16, 1000); //total miliseconds
		}

		/// <summary>
		/// Turns on the base page's option to show this logo.
		/// </summary>
		protected override bool ShowPoweredByBrasaliaLogo ()
		{
			return true;
		}
	}
}
