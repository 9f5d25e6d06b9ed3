/*
 * Replaces the layout's children with a running activity indicator while loading and restores them
 * afterwards. The IsLoading setter does the swap and keeps the removed children in a private
 * backup list. WaitForTask sets IsLoading to true, awaits the task, then sets it back to false.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

using Xamarin.Forms;

namespace App.Platform.Forms.Controls
{
	public class LoadingStackLayout : StackLayout
	{
		public LoadingStackLayout ()
		{
			ActivityIndicator = new ActivityIndicator {
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				IsRunning = true
			};
		}

		public ActivityIndicator ActivityIndicator { get; set; }

		bool isLoading;
		public bool IsLoading {
			get {
				return isLoading;
			}
			set {
				isLoading = value;
				if (isLoading) {
					// Fixes the requested size to the current size minus padding, so the layout
					// keeps its area while only the indicator remains; for example, Width 300 with
					// padding 10 on each side gives 280.
					WidthRequest = Width - Padding.Left - Padding.Right;
					HeightRequest = Height - Padding.Top - Padding.Bottom;
					childrenBackup.AddRange (Children);
					Children.Clear ();
					Children.Add (ActivityIndicator);
				} else {
					Children.Clear ();
					// Children are added back in the order they were backed up, which keeps their
					// original order.
					foreach (var child in childrenBackup) {
						Children.Add (child);
					}
					childrenBackup.Clear ();
				}
			}
		}
		List<View> childrenBackup = new List<View> ();

		public async Task WaitForTask (Task task)
		{
			IsLoading = true;

			await task;

			IsLoading = false;
		}

		public Task WaitForTask (Func<Task> task)
		{
			// The delegate is invoked before IsLoading is set, so the task has already started
			// when the indicator appears.
			return WaitForTask (task ());
		}
	}
}
