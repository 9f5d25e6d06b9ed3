using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace App.Platform.Api.Network
{
	/// <summary>
	/// A client without internet: nothing is sent, and every request fails as a server error.
	/// </summary>
	public class DummyServiceClient : IServiceClient
	{
		public CookieContainer CookieContainer { get; } = new CookieContainer();

		public Task<TResultMessage> SendAsync<TRequestMessage, TResultMessage>(string path, HttpMethod method, TRequestMessage requestMessage) where TResultMessage : ResponseMessage, new()
		{
			return SendAsync<TResultMessage>(path, method);
		}

		public Task<TResultMessage> SendAsync<TResultMessage>(string path, HttpMethod method) where TResultMessage : ResponseMessage, new()
		{
			return Task.FromResult(new TResultMessage { StatusCode = StatusCode.ServerError });
		}

		public Task SendAsync(string path, HttpMethod method)
		{
			return Task.FromResult(0);
		}
	}
}
