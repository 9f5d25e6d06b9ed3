using System;
using Xamarin.Forms;

namespace App.Platform.Forms.Controls
{
	/// <summary>
	/// A list with padding, whose rows can be swiped to show an action view for their model.
	/// </summary>
	public class ListView : Xamarin.Forms.ListView
	{
		public Thickness Padding { get; set; }

		public int GroupHeaderHeight { get; set; }

		/// <summary>
		/// Gives the view shown beside a swiped row for the row's model.
		/// </summary>
		public Func<object, View> ActionViewForModel { get; set; }

		public event Action<object> ActionViewTapped = model => { };

		public void TriggerActionViewTapped(object model)
		{
			ActionViewTapped(model);
		}

		protected override void SetupContent(Cell content, int index)
		{
			base.SetupContent(content, index);
			if (content is ViewCell)
			{
				(content as ViewCell).ParentListView = this;
			}
		}
	}
}
