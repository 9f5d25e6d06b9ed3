/*
 * A list cell that shows an exercise's name above its thumbnail image. SetupUI builds the controls
 * once, and OnModelUpdated fills them from a Show model each time the bound item changes.
 */
using Xamarin.Forms;
using App.Platform.Forms;
using App.Platform.Ioc.SimpleAdvancedInjector;
using Member.Base.Api.Models.Serialize.Excercise;

namespace Member.Base.Cells
{
		[ProvidesAttribute(typeof(PreviewExercisesCell))]
		public class PreviewExercisesCell : App.Platform.Forms.ViewCell
		{
				// Public Mutatables
				public Image Image { get; set; }

				public StackLayout OuterLayout { get; set; }

				public StackLayout InnerLayout { get; set; }

				/// <summary>
				/// Stacks the name label over the aspect-fit image in InnerLayout, wraps that in
				/// OuterLayout, and makes it the cell's View. OnModelUpdated writes to the controls
				/// created here.
				/// </summary>
				protected override void SetupUI ()
				{
						NameLabel = new Label () { 
								VerticalOptions = LayoutOptions.CenterAndExpand
						};

						Image = new Image () { Aspect = Aspect.AspectFit };

						InnerLayout = new StackLayout () { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
						InnerLayout.Children.Add (NameLabel);
						InnerLayout.Children.Add (Image);


						OuterLayout = new StackLayout {
								Children = {
										InnerLayout
								},

						};
						this.View = OuterLayout;
				}

				protected override void OnModelUpdated (object model)
				{
						// The model must be a Show. The as cast gives null for any other type, and
						// reading Name from it then throws.
						var exercise = model as Show;
						NameLabel.Text = exercise.Name;
						Image.Source = exercise.ThumbnailUrl;

				}
		}
}
