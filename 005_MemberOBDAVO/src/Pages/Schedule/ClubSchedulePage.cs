/*
 * Stands in for the base club schedule page without adding anything of its own.
 */
namespace Member.OBDAVO.Pages.Schedule
{
    using Xamarin.Forms;
    using App.Platform.Ioc.SimpleAdvancedInjector;

    [Provides(typeof(Base.Pages.Schedule.ClubSchedulePage))]
    public class ClubSchedulePage : Base.Pages.Schedule.ClubSchedulePage
    {
        public ClubSchedulePage() : base()
        {
        }
    }
}
