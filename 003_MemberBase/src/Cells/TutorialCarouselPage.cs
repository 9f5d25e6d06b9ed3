/*
 * A content view for one tutorial slide. It has two labels bound to the Title and Text of its
 * BindingContext, and each label sits in a StackLayout that shares its ClassId.
 */
using Xamarin.Forms;
using App.Platform.Ioc.SimpleAdvancedInjector;

namespace Member.Base.Cells
{
	[Provides(typeof(TutorialCarouselPage))]
	public class TutorialCarouselPage : ContentView
	{
		public TutorialCarouselPage()
		{
			TitleLabel = new Label
			{
				ClassId = "Title",
			};
			TextLabel = new Label
			{
				ClassId = "Text",
			};
			// The bindings resolve against whatever BindingContext is assigned from outside;
			// nothing in this class sets it.
			TitleLabel.SetBinding(Label.TextProperty, "Title");
			TextLabel.SetBinding(Label.TextProperty, "Text");
			Content = new StackLayout
			{
				Children =
				{
					new StackLayout
					{
						ClassId="Title",
						Children =
						{
							TitleLabel,
						},
					},
					new StackLayout
					{
						ClassId="Text",
						Children =
						{
							TextLabel,
						},
					},
				},
			};
		}

		public Label TitleLabel { get; set; }
		public Label TextLabel { get; set; }
	}
}
