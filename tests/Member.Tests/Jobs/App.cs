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
			var socket = new TcpListener(IPAddress.Loopback, 0);
			socket.Start();
			var port = ((IPEndPoint)socket.LocalEndpoint).Port;
			socket.Stop();
			Server = Server.Start($"http://localhost:{port}/");
			Phone = Start(data);
		}

		public Server Server { get; }
		public Phone.Phone Phone { get; private set; }
		public string Screen => Phone.Screen();

		/// <summary>Starts the app again on the same phone, as after it was closed.</summary>
		public Phone.Phone Start(string data)
		{
			Phone = new Phone.Phone();
			Phone.Start(data, phone => phone.CallBackdoor("setBaseURL", Server.Url));
			return Phone;
		}

		public void SignIn(string email, string password)
		{
			Phone.Tap("Get Started");
			Phone.Type("Your e-mail", email);
			Phone.Type("Your password", password);
			Phone.Tap("Sign In");
		}

		/// <summary>Opens a side menu entry.</summary>
		public void Open(string entry)
		{
			Phone.Menu();
			Phone.Tap(entry);
		}

		/// <summary>Pushes a page on the detail page's stack, as an app built on Member.Base would.</summary>
		public void Push<TPage>(Action<TPage> setup = null) where TPage : global::App.Platform.Forms.Pages.ContentPage
		{
			MainThread.Invoke(() => new PushNavigationCommand<TPage>(((FlyoutPage)Phone.Application.MainPage).Detail.Navigation, setup).Execute(null));
			Phone.Settle();
		}

		public void Dispose()
		{
			Server.Dispose();
		}
	}
}
