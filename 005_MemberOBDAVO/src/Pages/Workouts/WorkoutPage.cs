namespace Member.OBDAVO.Pages.Workouts
{
	using Base.Api.Models.Me;
	using Base.Api.Controllers.Me;
	using App.Platform.Ioc.SimpleAdvancedInjector;

	/// <summary>
	/// Registered so the workout page resolves to the default implementation.
	/// </summary>
	[Provides(typeof(Base.Pages.Workouts.WorkoutPage))]
	public class WorkoutPage : Base.Pages.Workouts.DefaultWorkoutPage
	{
		public WorkoutPage()
		{
		}
	}
}
