/*
 * Converts times between UTC and the time zone of the Clock resolved from the IoC container.
 */
using NodaTime;
using NodaTime.TimeZones;
using System;
using XLabs.Ioc;

namespace App.Platform.Utils
{
	public static class NodaClockExtensions
	{
		public static ZonedDateTime ToUtc(this ZonedDateTime zonedDateTime)
		{
			return zonedDateTime.ToInstant().InUtc();
		}

		public static ZonedDateTime ToUtc(this LocalDateTime localDateTime)
		{
			// Lenient mapping resolves skipped or ambiguous local times instead of throwing.
			return localDateTime.InZoneLeniently(Resolver.Resolve<Clock>().TimeZone).ToUtc();
		}

		public static ZonedDateTime AsUtc(this Instant instant)
		{
			return instant.InZone(DateTimeZone.Utc);
		}

		public static ZonedDateTime ToLocal(this ZonedDateTime zonedDateTime)
		{
			return zonedDateTime.ToInstant().InZone(Resolver.Resolve<Clock>().TimeZone);
		}

		public static ZonedDateTime ToLocal(this Instant instant)
		{
			return instant.AsUtc().ToInstant().InZone(Resolver.Resolve<Clock>().TimeZone);
		}

		public static double ToSeconds(this Instant instant)
		{
			// Unix ticks are 100 ns each, so 10,000,000 ticks times 100 gives 1e9 ns, which is 1
			// second.
			double t = instant.ToUnixTimeTicks();
			return (t * 100d) / 1000000000d;
		}
	}
}
