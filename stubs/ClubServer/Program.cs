// Stand-in for the club's server: `dotnet run --project stubs/ClubServer [--urls http://localhost:5080/]`.
using System;
using System.Linq;
using System.Threading;

namespace ClubServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			var index = Array.IndexOf(args, "--urls");
			var url = index >= 0 && index + 1 < args.Length ? args[index + 1] : "http://localhost:5080/";
			using (var server = Server.Start(url.EndsWith("/") ? url : url + "/"))
			{
				Console.WriteLine("Club server listening on " + server.Url);
				Thread.Sleep(Timeout.Infinite);
			}
		}
	}
}
