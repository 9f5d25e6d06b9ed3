// Stand-in for the club's server: `dotnet run --project stubs/ClubServer [--urls http://localhost:5080/] [--version 1.0.0]`
// (--version: the app version the version check answers).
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
			var store = Store.LoadSeed();
			var version = Array.IndexOf(args, "--version");
			if (version >= 0 && version + 1 < args.Length)
			{
				store.Versions.ForEach(v => v.Number = args[version + 1]);
			}
			using (var server = Server.Start(url.EndsWith("/") ? url : url + "/", store))
			{
				Console.WriteLine("Club server listening on " + server.Url);
				Thread.Sleep(Timeout.Infinite);
			}
		}
	}
}
