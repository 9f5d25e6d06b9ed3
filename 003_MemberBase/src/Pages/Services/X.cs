/*
 * Defines a Behavior for pages that adds no logic of its own.
 */
using Xamarin.Forms;
using App.Platform.Forms.Pages;

namespace Member.Base.Pages.Services
{
	class X:Behavior<Page>
	{
		public X ()
		{
		}
	}
}
