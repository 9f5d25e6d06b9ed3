/*
 * Adds a bottom bar to the menu page with a logout button on the left half and a settings button
 * on the right half. SetupLayout places the buttons that SetupControls creates, so the buttons
 * need to exist before layout runs.
 */
using Xamarin.Forms;

using XLabs.Ioc;

using App.Platform.Forms;

using Member.Base.Commands;
using Member.Base.Pages.Settings;

namespace Member.Base.Pages.Menu
{
	public class ModernMenuPage : MenuPage
	{

		public Button SettingsButton { get; set; }


		public Button LogoutButton { get; set; }


		protected override void SetupControls()
		{
			base.SetupControls();

			this.LogoutButton = new Button
			{
				ClassId = "Logout",
				Text = this.Localization.MenuPage.LogoutButton,
				Command = new Command(() =>
				{
					// Logout is handed to the app instance registered with the resolver.
					var app = Resolver.Resolve<App.Platform.Forms.Application>() as Application;
					app.LogOut();
				})
			};

			this.SettingsButton = new Button
			{
				ClassId = "Settings",
				Text = this.Localization.MenuPage.SettingsButton,
				Command = new DetailNavigationCommand<SettingsPage>()
			};
		}

		protected override void SetupLayout()
		{
			var layout = new RelativeLayout();

			// The list spans the full width, starts 20 units down on iOS and 0 elsewhere, and
			// stops 50 units short of the bottom to leave room for the button bar.
			layout.Children.Add(this.List,
				parent => 0d,
				parent => Device.OnPlatform(20d, 0d, 0d),
				parent => parent.Width,
				parent => parent.Height - 50);

			layout.Children.Add(this.LogoutButton,
				parent => 0d,
				parent => parent.Height - 50,
				parent => 0.5 * parent.Width,
				parent => 50d);

			layout.Children.Add(this.SettingsButton,
				parent => 0.5 * parent.Width,
				parent => parent.Height - 50,
				parent => 0.5 * parent.Width,
				parent => 50d);

			// With a parent height of 600, the label sits at y 520, in a 30-unit strip over the
			// list's bottom-right, just above the settings button.
			layout.Children.Add(this.VersionLabel,
				parent => 0.5 * parent.Width,
				parent => parent.Height - 50 - 30,
				parent => 0.5 * parent.Width,
				parent => 30d);

			this.Content = layout;
		}
	}
}
