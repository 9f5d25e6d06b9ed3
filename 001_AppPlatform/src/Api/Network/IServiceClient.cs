/*
 * Declares an HTTP service client that sends to a path with a given HTTP method, optionally with a
 * request message and a typed response, and exposes its CookieContainer.
 */
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using App.Platform.Api;
using App.Platform.Utils;
using NodaTime;

namespace App.Platform.Api.Network
{
	public interface IServiceClient
	{
		CookieContainer CookieContainer { get; }

		/// <summary>
		/// The ResponseMessage base and new() constraints let an implementation construct the
		/// result type itself before filling it.
		/// </summary>
		Task<TResultMessage> SendAsync<TRequestMessage, TResultMessage> (string path, HttpMethod method, TRequestMessage requestMessage)
			where TResultMessage : ResponseMessage, new();

		Task<TResultMessage> SendAsync<TResultMessage> (string path, HttpMethod method)
			where TResultMessage : ResponseMessage, new();

		Task SendAsync (string path, HttpMethod method);
	}
}
