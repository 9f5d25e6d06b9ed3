/*
 * Defines three distinct status values; every other member is an alias of Completed or Failed.
 */
namespace App.Platform.Api
{
	public enum StatusCode
	{
		Completed,
		Failed,
		ServerError,
		OK = Completed,
		Ok = OK,
		Success = OK,
		/// <summary>
		/// None, like OK, Ok, Success and _200_OK, equals Completed (0), so a default StatusCode
		/// reads as Completed.
		/// </summary>
		None = OK,
		_200_OK = OK,
		Error = Failed,
	}
}
