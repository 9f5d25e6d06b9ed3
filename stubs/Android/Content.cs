// Stand-in for Android.Content, Android.App, Android.OS and Android.Util: the app's contexts, with
// one package whose launcher is the activity class the host names, and a 1080x1920 display at
// density 3.
using System;
using Android.Content.PM;
using Android.Content.Res;
using Android.Util;

namespace Android.OS
{
	public class Bundle
	{
	}
}

namespace Android.Util
{
	public class DisplayMetrics
	{
		public float Density { get; set; } = 3;
		public int WidthPixels { get; set; } = 1080;
		public int HeightPixels { get; set; } = 1920;
	}
}

namespace Android.Content.Res
{
	public class Resources
	{
		public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();
	}
}

namespace Android.Content
{
	public class ComponentName
	{
		public ComponentName(string className)
		{
			ClassName = className;
		}

		public string ClassName { get; }
	}

	public class Intent
	{
		public ComponentName Component { get; set; }
	}

	public abstract class Context
	{
		/// <summary>The package: its name, files folder and launcher activity, set by the host.</summary>
		public static string Package { get; set; } = "com.example.member";
		public static string LauncherActivity { get; set; }
		public static string DataDirectory { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "member-app");

		public virtual string PackageName => Package;
		public virtual PackageManager PackageManager { get; } = new PackageManager();
		public virtual Resources Resources { get; } = new Resources();
		public virtual Context ApplicationContext => this;
		public string FilesDir => System.IO.Directory.CreateDirectory(System.IO.Path.Combine(DataDirectory, "files")).FullName;
		public string CacheDir => System.IO.Directory.CreateDirectory(System.IO.Path.Combine(DataDirectory, "cache")).FullName;
	}

	public class ContextWrapper : Context
	{
	}
}

namespace Android.Content.PM
{
	public class PackageManager
	{
		public Intent GetLaunchIntentForPackage(string packageName)
		{
			return packageName == Context.Package && Context.LauncherActivity != null
				? new Intent { Component = new ComponentName(Context.LauncherActivity) }
				: null;
		}
	}
}

namespace Android.App
{
	using Android.Content;
	using Android.OS;

	public class Application : ContextWrapper
	{
		public Application(IntPtr handle, Android.Runtime.JniHandleOwnership ownership)
		{
		}

		public virtual void OnCreate()
		{
		}
	}

	/// <summary>What the manifest says of a class: the app's Application class.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class ApplicationAttribute : Attribute
	{
	}

	/// <summary>What the manifest says of an activity: the launcher is started when the app starts.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public bool MainLauncher { get; set; }
	}

	public class ActionBar
	{
		public bool DisplayShowCustomEnabled { get; private set; }
		public bool DisplayShowTitleEnabled { get; private set; }
		public Android.Views.View CustomView { get; set; }

		public void SetDisplayShowCustomEnabled(bool enabled)
		{
			DisplayShowCustomEnabled = enabled;
		}

		public void SetDisplayShowTitleEnabled(bool enabled)
		{
			DisplayShowTitleEnabled = enabled;
		}
	}

	public class Activity : ContextWrapper
	{
		public Activity()
		{
			Content = new Android.Views.ViewGroup(this);
		}

		public ActionBar ActionBar { get; } = new ActionBar();

		/// <summary>The window's content views added over the app's pages, topmost last.</summary>
		public Android.Views.ViewGroup Content { get; }

		public void AddContentView(Android.Views.View view, Android.Views.ViewGroup.LayoutParams layoutParams) => Content.AddView(view);

		protected virtual void OnCreate(Bundle savedInstanceState)
		{
		}

		protected virtual void OnPause()
		{
		}

		protected virtual void OnStop()
		{
		}

		/// <summary>The host's lifecycle calls.</summary>
		public void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);
		public void PerformPause() => OnPause();
		public void PerformStop() => OnStop();
	}

	public class ProgressDialog
	{
	}
}
