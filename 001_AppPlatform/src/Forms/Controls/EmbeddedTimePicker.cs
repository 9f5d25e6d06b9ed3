using System;
using Xamarin.Forms;

namespace App.Platform.Forms.Controls
{
	/// <summary>
	/// A time picker shown inline rather than in a dialog, held between a minimum and a maximum
	/// time.
	/// </summary>
	public class EmbeddedTimePicker : TimePicker
	{
		public TimeSpan MinimumTime { get; set; } = TimeSpan.Zero;

		public TimeSpan MaximumTime { get; set; } = new TimeSpan(23, 59, 0);

		public int MinuteInterval { get; set; } = 1;

		/// <summary>
		/// Takes the value the native picker shows, which stays between the minimum and the
		/// maximum, into Time.
		/// </summary>
		public void AndroidForceTimeUpdate()
		{
			Time = Time < MinimumTime ? MinimumTime : Time > MaximumTime ? MaximumTime : Time;
		}
	}
}
