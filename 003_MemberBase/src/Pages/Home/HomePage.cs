/*
 * Home page that sets its localized title and clears the back-button label for pages pushed from
 * it, then on every appearance asks its occurrence view, if one is set, to load the next
 * occurrence.
 */
using System;
using Xamarin.Forms;
using App.Platform.Ioc.SimpleAdvancedInjector;
using App.Platform;
using App.Platform.Forms.Pages;
using Member.Base.Views;

namespace Member.Base.Pages.Home
{
	[Provides (typeof(HomePage))]
	public class HomePage : AsyncContentPage
	{
		public HomePage ()
		{
		}

		// OccurrenceView

		protected HomePageOccurrenceView OccurrenceView { get; set; }

		// Layout

		protected override void SetupUI ()
		{
			Title = Localization.HomePage.Title;

			Xamarin.Forms.NavigationPage.SetBackButtonTitle (this, String.Empty);

			base.SetupUI ();
		}

		// Page

		async protected override void OnAppearing ()
		{
			base.OnAppearing ();

			// When OccurrenceView is null, the page appears without loading anything.
			if (OccurrenceView != null)
				await OccurrenceView.LoadNextOccurrence ();
		}
	}
}
