// The program that plays the phone (`--data <folder>` keeps the app's data there between runs): starts the app as Android does, prints the screen after every
// step and reads the commands of the Phone class from standard input.
using System;

namespace Phone
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			var phone = new Phone();
			var data = Array.IndexOf(args, "--data");
			phone.Start(data >= 0 && data + 1 < args.Length ? args[data + 1] : null);
			Console.WriteLine(phone.Screen());
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				if (line.Trim() == "quit")
				{
					break;
				}
				if (line.Trim().Length == 0)
				{
					continue;
				}
				try
				{
					phone.Command(line);
				}
				catch (Exception e)
				{
					Console.WriteLine("! " + e.GetBaseException().Message);
				}
				Console.WriteLine(phone.Screen());
			}
			return 0;
		}
	}
}
