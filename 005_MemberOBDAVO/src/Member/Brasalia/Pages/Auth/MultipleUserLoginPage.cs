/*
 * Builds the multiple-user login screen from two views in a RelativeLayout, both stretched to the
 * parent's full bounds. The image with ClassId BlurredBackgroundImage sits underneath, and a
 * scroll view wrapping the inherited accountsLayout sits on top.
 */
namespace Member.Brasalia.Pages.Auth
{
	using App.Platform.Forms.Controls;
	using App.Platform.Ioc.SimpleAdvancedInjector;
	using Xamarin.Forms;

	[Provides(typeof(Base.Pages.Auth.MultipleUserLoginPage))]
	public class MultipleUserLoginPage : Base.Pages.Auth.MultipleUserLoginPage
	{
		public MultipleUserLoginPage () : base()
		{
		}

		public Image BlurredBackgroundImage
		{
			get;
			set;
		}

		/// <summary>
		/// The base layout is not called here; this method sets the page's Content itself.
		/// </summary>
		protected override void SetupLayout()
		{
			this.BlurredBackgroundImage = new Image () {
				ClassId = "BlurredBackgroundImage"
			};

			RelativeLayout relativeLayout = new RelativeLayout ();

			relativeLayout.Children.Add (this.BlurredBackgroundImage,
				Constraint.RelativeToParent((parent) => { return 0; }),
				Constraint.RelativeToParent((parent) => { return 0; }),
				Constraint.RelativeToParent((parent) => { return parent.Width; }),
				Constraint.RelativeToParent((parent) => { return parent.Height; })
			);

			ScrollView scrollView = new ScrollView () {
				Content = this.accountsLayout,
			};

			// Added after the image, so the scrollable accounts list is drawn over it.
			relativeLayout.Children.Add (scrollView,
				Constraint.RelativeToParent((parent) => { return 0; }),
				Constraint.RelativeToParent((parent) => { return 0; }),
				Constraint.RelativeToParent((parent) => { return parent.Width; }),
				Constraint.RelativeToParent((parent) => { return parent.Height; })
			);

			this.Content = relativeLayout;
		}
	}
}
