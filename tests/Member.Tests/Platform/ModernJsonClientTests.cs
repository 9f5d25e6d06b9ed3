/*
 * Runs ModernJsonClient against a real HttpListener on a loopback port chosen for each test class
 * instance. Each test starts Answer before sending, so the listener is already waiting when the
 * request arrives. Answer stores the request and body in fields that the test reads after awaiting
 * the answer. Dispose closes the listener after each test.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using App.Platform.Api;
using App.Platform.Api.Network;
using Xunit;

namespace Member.Tests.Platform
{
	public class ModernJsonClientTests : IDisposable
	{
		public class Request : RequestMessage
		{
			public string Name { get; set; }
		}

		public class Response : ResponseMessage
		{
			public string Echo { get; set; }
		}

		readonly HttpListener listener = new HttpListener();
		readonly string baseUrl;
		/// <summary>
		/// Set by Answer, and only valid once that Answer task has been awaited.
		/// </summary>
		HttpListenerRequest lastRequest;
		string lastBody;

		public ModernJsonClientTests()
		{
			baseUrl = $"http://127.0.0.1:{FreePort()}/";
			listener.Prefixes.Add(baseUrl);
			listener.Start();
		}

		public void Dispose()
		{
			listener.Close();
		}

		static int FreePort()
		{
			// Port 0 lets the system pick a free port, which is read and then released for the
			// HttpListener.
			var socket = new TcpListener(IPAddress.Loopback, 0);
			socket.Start();
			var port = ((IPEndPoint)socket.LocalEndpoint).Port;
			socket.Stop();
			return port;
		}

		async Task Answer(int status, string body, string cookie = null)
		{
			// WaitAsync limits the wait to 10 seconds, so a request that never arrives fails the
			// test instead of hanging it.
			var context = await listener.GetContextAsync().WaitAsync(TimeSpan.FromSeconds(10));
			lastRequest = context.Request;
			lastBody = new StreamReader(context.Request.InputStream).ReadToEnd();
			context.Response.StatusCode = status;
			if (cookie != null)
			{
				context.Response.AddHeader("Set-Cookie", cookie);
			}
			// Disposing the writer flushes and closes the output stream, which completes the
			// response.
			using (var writer = new StreamWriter(context.Response.OutputStream))
			{
				writer.Write(body);
			}
		}

		[Fact]
		public async Task GetCarriesThePayloadAsJsonQueryAndOtherMethodsAsBody()
		{
			var client = new ModernJsonClient(baseUrl);

			var answer = Answer(200, "{\"Echo\":\"got\"}");
			var response = await client.SendAsync<Request, Response>("items", HttpMethod.Get, new Request { Name = "a b" });
			await answer;
			// For GET the payload goes as JSON in the URL-encoded json query parameter, so "a b"
			// round-trips, and the body stays empty.
			Assert.Equal("{\"Name\":\"a b\"}", WebUtility.UrlDecode(lastRequest.QueryString["json"]));
			Assert.Equal("", lastBody);
			Assert.Equal("got", response.Echo);

			answer = Answer(200, "{}");
			await client.SendAsync<Request, Response>("items", HttpMethod.Post, new Request { Name = "c" });
			await answer;
			Assert.Null(lastRequest.QueryString["json"]);
			// For POST the same JSON goes in the body with a JSON content type, and no query
			// parameter is sent.
			Assert.Equal("{\"Name\":\"c\"}", lastBody);
			Assert.StartsWith("application/json", lastRequest.ContentType);
		}

		[Fact]
		public async Task CookiesFromAResponseGoOutWithTheNextRequest()
		{
			var client = new ModernJsonClient(baseUrl);

			var answer = Answer(200, "{}", "session=abc; path=/");
			await client.SendAsync<Response>("auth", HttpMethod.Post);
			await answer;
			answer = Answer(200, "{}");
			await client.SendAsync<Response>("profile", HttpMethod.Get);
			await answer;

			// Only the cookie's name and value go back, without its path attribute.
			Assert.Equal("session=abc", lastRequest.Headers["Cookie"]);
		}

		[Fact]
		public async Task OnlyHttp200IsOkOtherStatusesAreErrorsAndNoAnswerIsAServerError()
		{
			var client = new ModernJsonClient(baseUrl);

			var answer = Answer(201, "{}");
			var created = await client.SendAsync<Response>("items", HttpMethod.Post);
			await answer;
			// A 201 counts as Error, while the real status is kept in HttpStatusCode.
			Assert.Equal(StatusCode.Error, created.StatusCode);
			Assert.Equal(HttpStatusCode.Created, created.HttpStatusCode);

			answer = Answer(200, "{}");
			Assert.Equal(StatusCode.OK, (await client.SendAsync<Response>("items", HttpMethod.Get)).StatusCode);
			await answer;

			// With the listener stopped no answer comes, and the client returns ServerError
			// instead of throwing.
			listener.Stop();
			Assert.Equal(StatusCode.ServerError, (await client.SendAsync<Response>("items", HttpMethod.Get)).StatusCode);
		}
	}
}
