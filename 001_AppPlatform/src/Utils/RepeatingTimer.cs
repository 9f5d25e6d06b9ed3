using System;
using Xamarin.Forms;

namespace App.Platform.Utils
{
	public class RepeatingTimer {
		protected Action callback;

		internal RepeatingTimerHandle handle; 
		protected double interval;

		public RepeatingTimer(double interval, Action action)
		{
			this.interval = interval;
			this.callback = action;
			Start();
		}

		public void Start()
		{
			// Each Start creates a new handle; a running one is stopped first, so only the new
			// handle fires.
			if (handle != null) {
				Stop();
			}
			handle = new RepeatingTimerHandle(interval, callback);
		}

		public void Stop()
		{
			handle.ShouldStop = true; 
		}

		internal class RepeatingTimerHandle {
			public RepeatingTimerHandle(double interval, Action action) {

				// Returning false from the callback ends Device.StartTimer, so setting ShouldStop
				// ends the timer at the next tick.
				Device.StartTimer(TimeSpan.FromMilliseconds(interval), () => {
					if (!ShouldStop) {
						// The action is posted to the main thread so it may touch the UI.
						Device.BeginInvokeOnMainThread(() => action());
					}
					return !ShouldStop;
				});
			}
			public bool ShouldStop { get; set; }
		}
	}
}
