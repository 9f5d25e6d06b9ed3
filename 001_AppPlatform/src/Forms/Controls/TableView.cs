/*
 * A table view with plain, non-bindable separator-visibility and padding properties.
 */
using Xamarin.Forms;

namespace App.Platform.Forms.Controls
{
	public class TableView : Xamarin.Forms.TableView
	{
		public SeparatorVisibility SeparatorVisibility { get; set; }

		public Thickness Padding { get; set; }
	}
}
