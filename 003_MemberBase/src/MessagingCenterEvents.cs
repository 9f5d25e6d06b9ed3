namespace Member.Base
{
	/// <summary>
	/// Message keys sent through Xamarin.Forms' MessagingCenter.
	/// </summary>
	public static class MessagingCenterEvents
	{
		/// <summary>
		/// Sent by WorkoutLandingPage with the workout id when its star changes.
		/// </summary>
		public const string UpdateWorkoutStar = "UpdateWorkoutStar";
	}
}
