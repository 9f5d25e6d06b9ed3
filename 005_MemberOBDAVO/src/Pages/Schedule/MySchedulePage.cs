/*
 * Stands in for the base MySchedulePage, adding no behaviour or layout of its own.
 */
namespace Member.OBDAVO.Pages.Schedule
{
	using Base.Pages.Schedule;
	using Xamarin.Forms;
	using App.Platform.Ioc.SimpleAdvancedInjector;

	[Provides(typeof(Base.Pages.Schedule.MySchedulePage))]
	public class MySchedulePage : Base.Pages.Schedule.MySchedulePage
	{
		public MySchedulePage() : base()
		{
		}
	}
}
