/*
 * Decides from the booking count when the rate prompt appears. It shows every third booking, or
 * every fifth once Later has been pressed.
 */
namespace Member.OBDAVO
{
	using XLabs.Ioc;
	using Base;
	using App.Platform.Ioc.SimpleAdvancedInjector;

	[Provides(typeof(Member.Base.RateMe), Singleton = true)]
	public class RateMe : Base.RateMe
	{
		public RateMe ()
		{			
		}

		protected override bool ShouldShowAlert()
		{
			if(this.settings.LaterPressed)
			{
				// A count of 0, as after Later resets it, also passes.
				if ((this.settings.BookingCount % 5) == 0)
				{
					return true;
				}
			}
			else
			{
				if ((this.settings.BookingCount % 3) == 0)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Only resets the count; this method does not set LaterPressed.
		/// </summary>
		protected override void LaterButtonAction()
		{
			this.settings.BookingCount = 0;
		}
	}
}
