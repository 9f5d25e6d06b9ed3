/*
 * Defines an empty request message type and a response message that carries both an application
 * status code and the HTTP status code.
 */
using App.Platform.Utils;
using App.Platform.Media.Audio;

namespace App.Platform.Api
{
	public class RequestMessage
	{
		public RequestMessage ()
		{
		}
	}

	public class ResponseMessage
	{
		public ResponseMessage ()
		{
		}

		public StatusCode StatusCode { get; set; }
		public System.Net.HttpStatusCode HttpStatusCode { get; set; }
	}
}
