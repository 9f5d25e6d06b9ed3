using System.Threading.Tasks;
using App.Platform.Ioc.SimpleAdvancedInjector;
using App.Platform.Utils;

namespace App.Platform.Android.Utils
{
	/// <summary>
	/// An alert with up to three buttons; gives the text of the button pressed.
	/// </summary>
	[Provides(typeof(IExtendedAlert), Singleton = true)]
	public class ExtendedAlert : IExtendedAlert
	{
		public Task<string> DisplayAlert(string title, string text, string button0, string button1, string button2)
		{
			return Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet(title + "\n" + text, null, null, button0, button1, button2);
		}
	}
}
