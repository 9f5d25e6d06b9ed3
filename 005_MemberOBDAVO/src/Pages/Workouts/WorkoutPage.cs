/*
 * Bases the workout page on DefaultWorkoutPage with no added behaviour.
 */
namespace Member.OBDAVO.Pages.Workouts
{
	using App.Platform.Ioc.SimpleAdvancedInjector;

	[Provides(typeof(Base.Pages.Workouts.WorkoutPage))]
	public class WorkoutPage : Base.Pages.Workouts.DefaultWorkoutPage
	{
		public WorkoutPage()
		{
		}
	}
}
