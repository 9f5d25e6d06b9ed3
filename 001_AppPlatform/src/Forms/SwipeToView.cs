/*
 * GestureView is a borderless, shadowless frame that raises Swiped and Tapped when its Trigger
 * methods are called. SwipeToView puts its contents in an AbsoluteLayout. On a swipe it places the
 * view returned by GetActionsView just past the right edge of the contents and animates both views
 * left by the actions' width. Removing the actions view from the layout, whether through a dismiss
 * or a tap, triggers HandleChildRemoved, which slides the contents back.
 */
using System;
using Xamarin.Forms;
using System.Collections.Generic;

namespace App.Platform.Forms
{
	public class GestureView : Frame
	{
		public GestureView()
		{
			this.VerticalOptions = LayoutOptions.Fill;
			this.HorizontalOptions = LayoutOptions.Fill;
			this.Padding = new Thickness(0);
			this.HasShadow = false;
		}

		/// <summary>
		/// Both events start with an empty delegate, so raising them never needs a null check.
		/// </summary>
		public event EventHandler Swiped = delegate { };
		public event EventHandler Tapped = delegate { };

		public virtual void TriggerSwiped() 
		{
			Swiped(this, new EventArgs());
		}

		public virtual void TriggerTapped()
		{
			Tapped(this, new EventArgs());
		}			
	}

	public class SwipeToView : GestureView
	{
		protected View contents;
		protected View actions;
		protected AbsoluteLayout layout = new AbsoluteLayout() { VerticalOptions = LayoutOptions.Fill, HorizontalOptions = LayoutOptions.Fill };

		public Func<View> GetActionsView;

		public SwipeToView(View contents)
		{
			this.contents = contents;
			layout.Children.Add(contents, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
			Content = layout;

			layout.ChildRemoved += HandleChildRemoved;
		}

		public Action ActionViewTapped
		{
			set 
			{
				// Each assignment adds one more handler, and handlers added earlier stay attached.
				Tapped += (sender, e) => { value(); };
			}
		}

		public override void TriggerSwiped()
		{
			base.TriggerSwiped();
			if (actions != null)
			{
				layout.Children.Remove(actions);
			}

			// GetActionsView must be set before the first swipe.
			actions = GetActionsView();
			// The view is detached from any earlier AbsoluteLayout first, because it can belong to
			// only one parent.
			if (actions.Parent is AbsoluteLayout)
			{
				(actions.Parent as AbsoluteLayout).Children.Remove(actions);
			}

			// The x position equals the contents' width, which starts the actions off-screen on
			// the right. The height of 1 is proportional, meaning full height, and the width of 80
			// is absolute.
			layout.Children.Add(actions, new Rectangle(contents.Width, 0, 80, 1), AbsoluteLayoutFlags.HeightProportional);
			double actionsWidth = actions.WidthRequest;
			actions.Layout(new Rectangle(contents.Width, 0, actionsWidth, Content.Height));

			actions.Animate("Swipe In", t =>
			{
				actions.TranslationX = -(t * actionsWidth);
			});

			contents.Animate("Swipe In", t =>
			{
				contents.TranslationX = -(t * actionsWidth);
			});
		}

		public void DismissActionView()
		{
			if (actions != null)
			{
				layout.Children.Remove(actions);
			}
		}	

		protected void HandleChildRemoved(object sender, Xamarin.Forms.ElementEventArgs e)
		{
			if (e.Element != actions)
			{
				return;
			}

			// Recovers the slide distance from the current offset. As t goes from 0 to 1,
			// TranslationX moves from minus that width back to 0.
			double actionsWidth = Math.Abs(contents.TranslationX);

			contents.Animate("Swipe Out", t =>
			{
				contents.TranslationX = (t - 1) * actionsWidth;
			});

			actions = null;
		}

		/// <summary>
		/// While the actions view is shown, a tap only dismisses it and Tapped is not raised.
		/// </summary>
		public override void TriggerTapped()
		{
			if (actions != null)
			{
				layout.Children.Remove(actions);
			}
			else
			{
				base.TriggerTapped();         
			}
		}			
	}
}
