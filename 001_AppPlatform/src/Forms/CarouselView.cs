/*
 * Shows a single item of ItemsSource by building a fresh view from ItemTemplate with that item as
 * its binding context. SelectedIndex binds two ways, and changing it or setting ItemsSource
 * re-renders through ShowSelectedItem. The two swipe recognizers only step the index through Move,
 * which keeps it inside the list.
 */
using System.Collections;
using Xamarin.Forms;

namespace App.Platform.Forms
{
	/// <summary>
	/// Shows one item of ItemsSource at a time, built from ItemTemplate with the item as its
	/// binding context. Swiping left or right moves SelectedIndex to the next or previous item.
	/// </summary>
	public class CarouselView : ContentView
	{
		public enum IndicatorStyleEnum
		{
			None,
			Dots,
		}

		/// <summary>
		/// A change from any side, whether a swipe, a binding or code, rebuilds the shown view
		/// through ShowSelectedItem.
		/// </summary>
		public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(CarouselView), 0,
			BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) => ((CarouselView)bindable).ShowSelectedItem());

		IList itemsSource;

		public CarouselView()
		{
			// A left swipe moves to the next item and a right swipe to the previous one.
			var next = new SwipeGestureRecognizer { Direction = SwipeDirection.Left };
			next.Swiped += (sender, e) => Move(1);
			var previous = new SwipeGestureRecognizer { Direction = SwipeDirection.Right };
			previous.Swiped += (sender, e) => Move(-1);
			GestureRecognizers.Add(next);
			GestureRecognizers.Add(previous);
		}

		public IndicatorStyleEnum IndicatorStyle { get; set; }

		public DataTemplate ItemTemplate { get; set; }

		public IList ItemsSource
		{
			get { return itemsSource; }
			set
			{
				itemsSource = value;
				ShowSelectedItem();
			}
		}

		public int SelectedIndex
		{
			get { return (int)GetValue(SelectedIndexProperty); }
			set { SetValue(SelectedIndexProperty, value); }
		}

		/// <summary>
		/// Ignores a step that would leave the list. With 3 items at index 2, a step of 1 gives 3,
		/// which is not below 3, so the index stays at 2.
		/// </summary>
		protected void Move(int step)
		{
			if (itemsSource != null && SelectedIndex + step >= 0 && SelectedIndex + step < itemsSource.Count)
			{
				SelectedIndex += step;
			}
		}

		/// <summary>
		/// Missing items, a missing template or an out-of-range index clears Content instead of
		/// throwing. Otherwise a new view is created on every call.
		/// </summary>
		protected void ShowSelectedItem()
		{
			if (itemsSource == null || ItemTemplate == null || SelectedIndex < 0 || SelectedIndex >= itemsSource.Count)
			{
				Content = null;
				return;
			}
			var view = (View)ItemTemplate.CreateContent();
			view.BindingContext = itemsSource[SelectedIndex];
			Content = view;
		}
	}
}
