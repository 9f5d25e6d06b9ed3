using System;
using Xamarin.Forms;
using App.Platform.Ioc.SimpleAdvancedInjector;
using NodaTime;

namespace App.Platform
{
	/// <summary>
	/// A DI component that represents the current date literally according to system time.
	/// </summary>
	[Provides(typeof(Clock), Singleton=true)]
    public class Clock
	{
		public DateTimeZone TimeZone { get; set;} = DateTimeZone.Utc;
		protected Instant origin = SystemClock.Instance.GetCurrentInstant();
		protected Instant originSetAt = SystemClock.Instance.GetCurrentInstant();

		/// <summary>
		/// Gets the current time.
		/// </summary>
		/// <value>The current time.</value>
		public Instant Now {
			get {
				// The time since Set is added to the origin. For example, with the origin set to
				// noon and 90 seconds since then, Now returns 12:01:30.
				return origin.PlusTicks(SystemClock.Instance.GetCurrentInstant().ToUnixTimeTicks() - originSetAt.ToUnixTimeTicks());
			}
		}


		public ZonedDateTime LocalNow {
			get {
				return Now.InZone(TimeZone);
			}
		}

		public LocalDate Today {
			get {
				return LocalNow.Date;
			}

		}

		/// <summary>
		/// Overrides the perceived current time.
		/// </summary>
		/// <param name="origin">Origin.</param>
		public void Set(Instant origin) {
			this.origin = origin;
			// Recording when Set was called lets the clock keep advancing from the new origin.
			this.originSetAt = SystemClock.Instance.GetCurrentInstant();
		}
	}
}
