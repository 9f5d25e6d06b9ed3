/*
 * Extends the XLabs entry with an iOS return-key choice, stored as a bindable property that
 * defaults to Default, and a static dark-keyboard flag.
 */
using Xamarin.Forms;
using System.Runtime.CompilerServices;

namespace App.Platform.Forms.Controls 
{
	public class ExtendedEntry : XLabs.Forms.Controls.ExtendedEntry
	{
		public enum IOSReturnKeyEnum { Default, Go, Google, Join, Next, Route, Search, Send, Yahoo, Done, EmergencyCall, Continue }
		/// <summary>
		/// Static, so one value is shared by every entry instead of being set per instance; it
		/// starts as false.
		/// </summary>
		public static bool IOSUseDarkKeyboard { get; set; } = false;

		public static readonly BindableProperty IOSReturnKeyProperty = BindableProperty.Create<ExtendedEntry, IOSReturnKeyEnum>(p => p.IOSReturnKey, IOSReturnKeyEnum.Default);
		/// <summary>
		/// The cast is valid because the property is created with IOSReturnKeyEnum as its value
		/// type.
		/// </summary>
		public IOSReturnKeyEnum IOSReturnKey { get { return (IOSReturnKeyEnum)GetValue(IOSReturnKeyProperty); } set { SetValue(IOSReturnKeyProperty, value); } }

		public ExtendedEntry ()
			: base()
		{
		}
	}
}
