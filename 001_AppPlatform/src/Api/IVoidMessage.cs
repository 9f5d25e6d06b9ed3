namespace App.Platform.Api
{
	/// <summary>
	/// Marker for a request without payload: the client builds neither a body nor a query for it.
	/// </summary>
	public interface IVoidMessage
	{
	}
}
