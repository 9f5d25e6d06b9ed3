/*
 * Declares a page contract, generic in its intent type, that receives that intent through
 * SetIntent.
 */
using Xamarin.Forms;

namespace App.Platform.Forms.Pages
{
	public interface IAsyncPage<TIntent> 
	{
		void SetIntent (TIntent intent);
	}
}
