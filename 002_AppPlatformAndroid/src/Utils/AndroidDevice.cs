using System;
using System.IO;
using App.Platform.Ioc.SimpleAdvancedInjector;
using XLabs.Platform.Device;

namespace App.Platform.Android.Utils
{
	/// <summary>
	/// The phone: an id kept in the app's files folder, so it stays the same between starts, and
	/// its display.
	/// </summary>
	[Provides(typeof(XLabs.Platform.Device.IDevice), Singleton = true)]
	public class AndroidDevice : XLabs.Platform.Device.IDevice
	{
		public string Id
		{
			get
			{
				var path = Path.Combine(Xamarin.Forms.Forms.Context.FilesDir, "device_id");
				if (!File.Exists(path))
				{
					File.WriteAllText(path, Guid.NewGuid().ToString());
				}
				return File.ReadAllText(path);
			}
		}

		public IDisplay Display { get; } = new AndroidDisplay();
	}

	[Provides(typeof(IDisplay), Singleton = true)]
	public class AndroidDisplay : IDisplay
	{
		public int Width => Xamarin.Forms.Forms.Context.Resources.DisplayMetrics.WidthPixels;

		public int Height => Xamarin.Forms.Forms.Context.Resources.DisplayMetrics.HeightPixels;

		public double Scale => Xamarin.Forms.Forms.Context.Resources.DisplayMetrics.Density;
	}
}
