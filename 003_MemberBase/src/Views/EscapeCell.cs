/*
 * Lays out a clipped tile with an oversized background image, a title strip near the bottom, a
 * small corner image and a star button inside a LoadingStackLayout at the top right. SetupUI is
 * virtual and runs from the constructor. The button calls StarButtonClick, which is empty here for
 * subclasses to override.
 */
using Xamarin.Forms;
using Xamarin;
using App.Platform.Forms.Controls;

namespace Member.Base.Views
{
	public class EscapeCell : RelativeLayout
	{
		public EscapeCell ()
		{
			this.SetupUI ();
		}

		public Image BackgroundImage {
			get;
			set;
		}

		public EscapeTitleLabel TitleLabel {
			get;
			set;
		}

		public Image CornerImage {
			get;
			set;
		}

		public Button StarButton {
			get;
			set;
		}

		public LoadingStackLayout LoadingLayout {
			get;
			set;
		}

		protected virtual void SetupUI ()
		{
			this.IsClippedToBounds = true;

			this.BackgroundImage = new Image {
				ClassId = "Background",
				Aspect = Aspect.AspectFill
			};

			// The image is twice the tile's size and offset by half, so a 200 by 100 tile gets a
			// 400 by 200 image at (-100, -50), centered and cut to the tile by clipping.
			this.Children.Add (
				BackgroundImage,
				p => -0.5 * p.Width,
				p => -0.5 * p.Height,
				p => 2 * p.Width,
				p => 2 * p.Height
			);

			this.TitleLabel = new EscapeTitleLabel ();
			this.Children.Add (
				TitleLabel,
				p => 10.0,
				p => p.Height - 50,
				p => p.Width - 20,
				p => 40
			);

			this.CornerImage = new Image {
				ClassId = "CornerImage"
			};
			this.Children.Add (
				CornerImage,
				p => p.Width - 20,
				p => 0,
				p => 21,
				p => 21
			);

			this.StarButton = new Button { Command = new Command (this.StarButtonClick) };

			var layout = new LoadingStackLayout ();
			layout.Children.Add (StarButton);
			this.LoadingLayout = layout;
			this.Children.Add (LoadingLayout,
				p => p.Width - 43,
				p => 0,
				p => 43,
				p => 43
			);
		}

		protected virtual void StarButtonClick ()
		{
		}
	}
}
