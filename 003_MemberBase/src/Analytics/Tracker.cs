/*
 * Analytics hook: the constructor runs overridable Configure, and ReportAction does nothing unless
 * a subclass overrides it.
 */
using XLabs.Ioc;
using XLabs.Platform.Services;

namespace Member.Base.Analytics
{
	public class Tracker
	{
		public Tracker ()
		{
			Configure();
		}

		protected virtual void Configure()
		{
		}

		public virtual void ReportAction(string action)
		{
		}
	}
}
