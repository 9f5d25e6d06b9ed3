using System;
using App.Platform.Api;

namespace Member.Base.Exceptions.Api
{
	/// <summary>
	/// Thrown when a page's models could not be loaded; the page shows its failed state.
	/// </summary>
	public class GettingModelsRawFailedException : Exception
	{
		public GettingModelsRawFailedException(StatusCode statusCode)
			: base("Getting models failed: " + statusCode)
		{
			StatusCode = statusCode;
		}

		public StatusCode StatusCode { get; }
	}
}
