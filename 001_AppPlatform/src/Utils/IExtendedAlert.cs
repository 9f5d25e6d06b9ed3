using System.Threading.Tasks;

namespace App.Platform.Utils
{
	/// <summary>
	/// Extended Alert interface required to show 3 button alert;s
	/// </summary>
	public interface IExtendedAlert
	{
		/// <summary>
		/// Returns a string for the pressed button out of three.
		/// </summary>
		Task<string> DisplayAlert (string title, string text, string button0, string button1, string button2);
	}
}
