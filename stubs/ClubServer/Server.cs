// The club server's transport, as the app's client speaks it: a GET carries its request as the
// ?json= parameter and other methods as a JSON body (DELETE too); answers are JSON objects with
// snake_case names, 200 for success only; the session cookie set on sign-in is required by every
// member endpoint.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Net.Http.Headers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ClubServer
{
	public class Call
	{
		public string Method { get; set; }
		public string Path { get; set; }
		public JObject Json { get; set; }
		public long Id { get; set; }
		/// <summary>The multipart file parts by name: file name and bytes.</summary>
		public Dictionary<string, Upload> Files { get; } = new Dictionary<string, Upload>();
		public User User { get; set; }
		public string Session { get; set; }
		public string SetSession { get; set; }
	}

	public class Upload
	{
		public string FileName { get; set; }
		public string ContentType { get; set; }
		public byte[] Bytes { get; set; }
	}

	public class Answer
	{
		public Answer(int status, object body)
		{
			Status = status;
			Body = body as JObject ?? JObject.FromObject(body ?? new object(), Store.Serializer);
		}

		public int Status { get; }
		public JObject Body { get; }

		/// <summary>The bytes of a file answered instead of JSON.</summary>
		public byte[] File { get; set; }

		public static Answer Ok(object body = null) => new Answer(200, body);
		public static Answer Error(int status, object body = null) => new Answer(status, body);
	}

	public partial class Server : IDisposable
	{
		const string SessionCookie = "session";
		readonly HttpListener listener = new HttpListener();
		readonly List<(string Method, Regex Path, Func<Call, Answer> Handler, bool Open)> routes = new List<(string, Regex, Func<Call, Answer>, bool)>();
		readonly Dictionary<string, long> sessions = new Dictionary<string, long>();

		public Store Store { get; }
		public string Url { get; }
		/// <summary>While set, every request is refused with 503, as by a server that is down.</summary>
		public bool Unavailable { get; set; }

		Server(string url, Store store)
		{
			Url = url;
			Store = store;
			SignInRoutes();
			ScheduleRoutes();
			HomeRoutes();
			BookingRoutes();
			ShopRoutes();
			listener.Prefixes.Add(url);
		}

		public static Server Start(string url, Store store = null)
		{
			var server = new Server(url, store ?? Store.LoadSeed());
			server.listener.Start();
			Task.Run(server.Listen);
			return server;
		}

		public void Dispose()
		{
			listener.Close();
		}

		/// <summary>A path may hold {id}, a decimal id handed to the handler as Call.Id.</summary>
		void Route(string method, string path, Func<Call, Answer> handler, bool open = false)
		{
			routes.Add((method, new Regex("^" + Regex.Escape(path).Replace("\\{id}", "(?<id>\\d+)") + "$"), handler, open));
		}

		async Task Listen()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = await listener.GetContextAsync();
				}
				catch (Exception)
				{
					return;
				}
				_ = Task.Run(() => Handle(context));
			}
		}

		void Handle(HttpListenerContext context)
		{
			Answer answer;
			var call = new Call { Method = context.Request.HttpMethod, Path = context.Request.Url.AbsolutePath };
			try
			{
				call.Json = Decode(context.Request, call.Files);
				call.Session = context.Request.Cookies[SessionCookie]?.Value;
				answer = Dispatch(call);
			}
			catch (JsonException)
			{
				answer = Answer.Error(400);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
				answer = Answer.Error(500);
			}
			var response = context.Response;
			response.StatusCode = answer.Status;
			response.ContentType = answer.File != null ? "application/octet-stream" : "application/json; charset=utf-8";
			if (call.SetSession != null)
			{
				response.AddHeader("Set-Cookie", SessionCookie + "=" + call.SetSession + "; Path=/");
			}
			var bytes = answer.File ?? Encoding.UTF8.GetBytes(answer.Body.ToString(Formatting.None));
			response.ContentLength64 = bytes.Length;
			response.OutputStream.Write(bytes, 0, bytes.Length);
			response.Close();
		}

		static JObject Decode(HttpListenerRequest request, Dictionary<string, Upload> files)
		{
			string json;
			if (request.HttpMethod == "GET")
			{
				json = request.QueryString["json"];
			}
			else if (request.ContentType?.StartsWith("multipart/form-data") == true)
			{
				json = null;
				var boundary = HeaderUtilities.RemoveQuotes(MediaTypeHeaderValue.Parse(request.ContentType).Boundary).Value;
				var reader = new MultipartReader(boundary, request.InputStream);
				MultipartSection section;
				while ((section = reader.ReadNextSectionAsync().Result) != null)
				{
					var disposition = ContentDispositionHeaderValue.Parse(section.ContentDisposition);
					var name = HeaderUtilities.RemoveQuotes(disposition.Name).Value;
					var bytes = new MemoryStream();
					section.Body.CopyTo(bytes);
					if (name == "json")
					{
						json = Encoding.UTF8.GetString(bytes.ToArray());
					}
					else
					{
						files[name] = new Upload { FileName = Path.GetFileName(HeaderUtilities.RemoveQuotes(disposition.FileName).Value), ContentType = section.ContentType, Bytes = bytes.ToArray() };
					}
				}
			}
			else
			{
				using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
				{
					json = reader.ReadToEnd();
				}
			}
			return string.IsNullOrWhiteSpace(json) ? new JObject() : JObject.Parse(json);
		}

		Answer Dispatch(Call call)
		{
			if (Unavailable)
			{
				return Answer.Error(503);
			}
			var route = routes.Select(r => (r.Handler, r.Open, Match: r.Method == call.Method ? r.Path.Match(call.Path) : Match.Empty)).FirstOrDefault(r => r.Match.Success);
			if (route.Handler == null)
			{
				return Answer.Error(404);
			}
			call.Id = route.Match.Groups["id"].Success ? long.Parse(route.Match.Groups["id"].Value) : 0;
			lock (Store)
			{
				long userId;
				if (call.Session != null && sessions.TryGetValue(call.Session, out userId))
				{
					call.User = Store.User(userId);
				}
				if (call.User == null && !route.Open)
				{
					return Answer.Error(401);
				}
				return route.Handler(call);
			}
		}

		/// <summary>Binds a new session cookie to the user.</summary>
		void SignIn(Call call, User user)
		{
			call.SetSession = Guid.NewGuid().ToString("N");
			sessions[call.SetSession] = user.Id;
			call.User = user;
		}

		static JObject Error(string on, string type) => new JObject { ["on"] = on, ["type"] = type, ["options"] = new JObject() };
	}
}
