/*
 * Builds the settings screen as a table with two rows, one pushing the profile page and one
 * pushing the change-password page. A toolbar button logs out through the resolved application
 * object.
 */
using Xamarin.Forms;
using XLabs.Ioc;
using App.Platform.Forms.Controls;
using Member.Base.Commands;
using App.Platform.Ioc.SimpleAdvancedInjector;

namespace Member.Base.Pages.Settings
{
	[Provides(typeof(SettingsPage))]
	public class SettingsPage : Member.Base.Pages.AsyncContentPage
	{
		public SettingsPage()
		{
			this.Title = this.Localization.SettingsPage.Title;
		}

		protected override void SetupLayout()
		{
			// Each CommandCell gets a PushNavigationCommand bound to this page's Navigation, so
			// tapping a row pushes its page onto this stack.
			var tableView = new App.Platform.Forms.Controls.TableView()
			{
				Root = new Xamarin.Forms.TableRoot()
				{
					new Xamarin.Forms.TableSection()
					{
						new Cells.CommandCell()
						{
							Label = this.Localization.SettingsPage.Profile,
							Command = new PushNavigationCommand<Pages.Settings.SettingsProfilePage>(this.Navigation)
						},
						new Cells.CommandCell()
						{
							Label = this.Localization.SettingsPage.ChangePassword,
							Command = new PushNavigationCommand<Pages.Settings.SettingsChangePasswordPage>(this.Navigation)
						}
					}
				}
			};

			Content = new StackLayout()
			{
				Children =
				{
					tableView
				}
			};
		}

		protected override void SetupToolbar()
		{
			this.ToolbarElements.Add(new Xamarin.Forms.Button()
				{
					ClassId = "ToolbarButton",
					Command = new Command(LogOut),
					Text = this.Localization.SettingsPage.LogOut
				});
		}

		/// <summary>
		/// Casts the resolved platform application with as before calling LogOut, so it needs an
		/// instance of that type to be registered.
		/// </summary>
		protected void LogOut()
		{
			(Resolver.Resolve<App.Platform.Forms.Application>() as Application).LogOut();
		}
	}
}
