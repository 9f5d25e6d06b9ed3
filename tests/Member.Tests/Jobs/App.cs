using System;
using System.Net;
using System.Net.Sockets;
using ClubServer;
using Member.Base.Commands;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Member.Tests.Jobs
{
	/// <summary>
	/// The app on the phone, pointed through its own setBaseURL hook at a club server of its own.
	/// </summary>
	public sealed class App : IDisposable
	{
		public App(string data = null)
		{
			Server = Server.Start(FreeUrl());
			Phone = Start(data);
		}

		/// <summary>An app built on Member.Base: the phone starts as usual, then this Application takes the
		/// shipped one's place and runs the same start.</summary>
		public App(Func<global::App.Platform.Forms.Application> application, Action<Phone.Phone> started = null, string data = null)
		{
			Server = Server.Start(FreeUrl());
			Phone = new Phone.Phone();
			Phone.Start(data, phone =>
			{
				started?.Invoke(phone);
				ForgetApplications();
				var app = application();
				XLabs.Ioc.Resolver.Resolve<XLabs.Ioc.IDependencyContainer>().Register<global::App.Platform.Forms.Application>(app);
				Xamarin.Forms.Application.Current = app;
				app.OnConfigured();
				app.OnStarted();
				phone.CallBackdoor("setBaseURL", Server.Url);
			});
		}

		/// <summary>A localhost address on a free port.</summary>
		public static string FreeUrl()
		{
			var socket = new TcpListener(IPAddress.Loopback, 0);
			socket.Start();
			var port = ((IPEndPoint)socket.LocalEndpoint).Port;
			socket.Stop();
			return $"http://localhost:{port}/";
		}

		public Server Server { get; }
		public Phone.Phone Phone { get; private set; }
		public string Screen => Phone.Screen();
		/// <summary>The screen without the players playing now: a short sound ends on its own between two reads.</summary>
		public string StillScreen => System.Text.RegularExpressions.Regex.Replace(Screen, "\n! Playing [^\n]*", "");

		/// <summary>Reads the screen every tenth of a second, for twenty seconds at most, until it matches: a
		/// timer's read on a busy machine comes when it comes.</summary>
		public string Until(string pattern)
		{
			var deadline = DateTime.UtcNow.AddSeconds(20);
			var screen = Screen;
			while (!System.Text.RegularExpressions.Regex.IsMatch(screen, pattern) && DateTime.UtcNow < deadline)
			{
				Phone.Wait(0.1);
				screen = Screen;
			}
			Xunit.Assert.Matches(pattern, screen);
			return screen;
		}

		/// <summary>Starts the app again on the same phone, as after it was closed.</summary>
		public Phone.Phone Start(string data)
		{
			ForgetApplications();
			Phone = new Phone.Phone();
			Phone.Start(data, phone => phone.CallBackdoor("setBaseURL", Server.Url));
			return Phone;
		}

		public void SignIn(string email, string password)
		{
			if (Screen.Contains("Button [Get Started]"))
			{
				Phone.Tap("Get Started");
			}
			Phone.Type("Your e-mail", email);
			Phone.Type("Your password", password);
			Phone.Tap(Screen.Contains("Button [SIGN IN]") ? "SIGN IN" : "Sign In");
		}

		/// <summary>A new app with anna signed in, on the side menu entry when one is given, its data in the
		/// given folder (a new one by default).</summary>
		public static App SignedIn(string entry = null, string data = null)
		{
			var app = new App(data);
			app.SignIn("anna@example.com", "anna1234");
			if (entry != null)
			{
				app.Open(entry);
			}
			return app;
		}

		/// <summary>Opens a side menu entry, and the category it offers when one is given.</summary>
		public void Open(string entry, string category = null)
		{
			Phone.Menu();
			Phone.Tap(entry);
			if (category != null)
			{
				Phone.Tap(category);
			}
		}

		/// <summary>Pushes a page on the detail page's stack, as an app built on Member.Base would.</summary>
		public void Push<TPage>(Action<TPage> setup = null) where TPage : global::App.Platform.Forms.Pages.ContentPage
		{
			MainThread.Invoke(() => new PushNavigationCommand<TPage>(((FlyoutPage)Phone.Application.MainPage).Detail.Navigation, setup).Execute(null));
			Phone.Settle();
		}

		/// <summary>Drops the log-out subscriptions of the apps started so far, as the end of their process
		/// would: each start adds one to the static event.</summary>
		static void ForgetApplications()
		{
			typeof(global::Member.Base.Events).GetField("UserLogOut", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
				.SetValue(null, (global::Member.Base.Events.NoParamsEventHandler)(() => { }));
		}

		public void Dispose()
		{
			ForgetApplications();
			Server.Dispose();
		}
	}
}
