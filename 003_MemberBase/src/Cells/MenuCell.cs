/*
 * Renders a menu item as a horizontal icon-and-text row and marks the tapped row as current. Every
 * constructed cell registers itself in one shared static list, so a tap can reset the ClassId of
 * all cells before tagging its own.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using App.Platform.Forms;
using XLabs.Ioc;
using App.Platform.Forms.FSS.Renderers;
using Member.Base.Pages.Menu;

namespace Member.Base.Cells {
	public class MenuCell : App.Platform.Forms.ViewCell {
		/// <summary>
		/// Shared by all instances. This class only ever adds to it, so it holds every MenuCell
		/// created.
		/// </summary>
		protected static List<MenuCell> AllMenuCells = new List<MenuCell>();

		public MenuCell () : base () {
			TextLabel = new Label { VerticalOptions = LayoutOptions.CenterAndExpand };
			Image = new Xamarin.Forms.Image { VerticalOptions = LayoutOptions.CenterAndExpand };

			View = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				Children = {
					Image,
					TextLabel
				}
			};
			AllMenuCells.Add(this);
		}

		public Label TextLabel { get; set; }
		public Xamarin.Forms.Image Image { get; set; }

		protected override void OnModelUpdated (object model) {
			TextLabel.Text = model.ToString();
			// A null Image becomes an empty string, which skips the SVG branch and is assigned as
			// a plain Source.
			var imageSource = (model as Item).Image ?? string.Empty;

			// Any source containing ".svg" anywhere goes through the vector image helper with fill
			// and scale-to-fit; every other source is set directly.
			if (imageSource.Contains(".svg")) {
				Resolver.Resolve<ImageProperty<IIcon>>().Apply (Image, Aspect.Fill, 
														App.Platform.Forms.FSS.ScaleMode.ScaleToFit, 
														imageSource);
			} else {
				Image.Source = imageSource;
			}
				
			// The item's StyleId is applied both to the cell and to its root view, and its ClassId
			// is applied to the cell.
			StyleId = (model as Item).StyleId;
			View.StyleId = (model as Item).StyleId;
			ClassId = (model as Item).ClassId;
		}

		/// <summary>
		/// Every cell's ClassId is first set back to its own item's ClassId, then " Current" is
		/// appended to this cell's.
		/// </summary>
		protected override void OnTapped () {
			base.OnTapped ();

			foreach (MenuCell cell in AllMenuCells) {
				cell.ClassId = (cell.Model as Item).ClassId;
			}

			ClassId += " Current";
		}
	}
}
