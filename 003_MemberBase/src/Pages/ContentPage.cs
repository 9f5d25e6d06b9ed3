/*
 * Base page that builds its UI in the constructor through overridable steps, restyles the result
 * and reports each appearance to the analytics Tracker resolved from the container.
 */
namespace Member.Base.Pages
{
	using App.Platform.Utils;
	using System.Threading.Tasks;
	using Xamarin.Forms;
	using Member.Base;
	using Member.Base.Analytics;
	using Member.Base.Views;
	using XLabs.Ioc;
	using XLabs.Forms;

	public class ContentPage : App.Platform.Forms.Pages.ContentPage
	{
		public ContentPage()
		{
			// Overrides run before any derived constructor body, so they can rely only on field
			// initializers.
			SetupUI ();
			// Runs after SetupUI so the controls it created are styled too.
			Styler.RestyleSubtree (this);
		}

		public BottomToolbar BottomToolbar { get; set;}

		/// <summary>
		/// Resolved from the container on every read.
		/// </summary>
		public new Localization Localization { get { return Resolver.Resolve<Localization> (); } }

		public override void ReportAction(string action)
		{
			Resolver.Resolve<Tracker>().ReportAction(action);
		}

		protected override void OnAppearing()
		{
			string name = GetType().Name;
			if (!string.IsNullOrEmpty(Title))
			{
				// For example, SelectOptionPage reports "SelectOptionPage - SELECT OPTION PAGE".
				name = name + " - " + Title;
			}

			ReportAction(name);
		}

		/// <summary>
		/// Controls are made before layout and toolbar, which can then use them.
		/// </summary>
		protected virtual void SetupUI()
		{
			SetupControls ();
			SetupLayout ();
			SetupToolbar ();
		}

		protected virtual void SetupControls()
		{
		}

		protected virtual void SetupLayout()
		{
		}

		protected virtual void SetupToolbar()
		{
		}

		protected virtual void OnPageLoaded ()
		{
		}

		protected Task DisplayAlert(Localization.AlertLocalization alertLocalization)
		{
			return DisplayAlert(alertLocalization.Title, alertLocalization.Text, alertLocalization.ConfirmButton);
		}
	}
}
