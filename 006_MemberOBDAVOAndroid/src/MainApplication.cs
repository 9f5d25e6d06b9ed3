/*
 * Declares the app's Application class, whose only member passes the JNI handle to its base.
 */
using System;
using Android.App;
using Android.Runtime;

namespace Member.OBDAVO.Android
{
	[Application]
	public class MainApplication : Member.Base.Android.AndroidApplication
	{
		public MainApplication(IntPtr handle, JniHandleOwnership ownership) : base(handle, ownership)
		{
		}
	}
}
