/*
 * Gives the Xamarin.Forms button a bindable TextAlignment value named XAlign, which defaults to
 * Start.
 */
using Xamarin.Forms;
using System.Runtime.CompilerServices;

namespace App.Platform.Forms.Controls 
{
	public class ExtendedButton : Button 
	{
		public static readonly BindableProperty XAlignProperty = BindableProperty.Create<ExtendedButton, TextAlignment>(p => p.XAlign, TextAlignment.Start);
		/// <summary>
		/// Reads and writes go through the bindable property store, so bindings and styles can set
		/// this value.
		/// </summary>
		public TextAlignment XAlign { get { return (TextAlignment)GetValue(XAlignProperty); } set { SetValue(XAlignProperty, value); } }

		public ExtendedButton ()
			: base()
		{
		}
	}
}
