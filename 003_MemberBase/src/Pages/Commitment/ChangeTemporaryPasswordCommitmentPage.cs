/*
 * Turns the commitment prompt into a change-password form: three password cells are bound to a
 * Password model. Pressing the accept button sends that model to the sessions API. If the response
 * carries errors, the first one is shown as a localized alert and the page stays open. Otherwise
 * the inherited result task completes with true. The decline button is not placed in the layout,
 * so the page finishes only after a successful change.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using TaskExtension = System.Threading.Tasks.Task;

using App.Platform.Ioc.SimpleAdvancedInjector;
using App.Platform.Forms.Controls;
using App.Platform.Forms.Pages;
using Member.Base.Cells;
using Member.Base.Api.Models.Sessions.ChangePassword;
using Member.Base.Api.Controllers;
using Member.Base.Api.Models.Serialize.Error;
using Member.Base.Api.Models.Serialize.User;
using XLabs.Ioc;
namespace Member.Base.Pages.Commitment
{
	[Provides(typeof(ChangeTemporaryPasswordCommitmentPage))]
	public class ChangeTemporaryPasswordCommitmentPage : BaseCommitmentPage
	{
		public ChangeTemporaryPasswordCommitmentPage()
			: base()
		{

		}

		public Member.Base.Cells.EntryCell CurrentPasswordCell { get; set; }
		public Member.Base.Cells.EntryCell NewPasswordCell { get; set; }
		public Member.Base.Cells.EntryCell ConfirmNewPasswordCell { get; set; }

		protected App.Platform.Forms.Controls.TableView TableView { get; set; }
		protected Password Model { get; set; }

		protected override void SetupControls()
		{
			base.SetupControls();

			/* Setup Cells*/
			this.CurrentPasswordCell = new Member.Base.Cells.EntryCell
			{
				Label = this.Localization.SettingsChangePasswordPage.CurrentPasswordLabel,
				Placeholder = this.Localization.SettingsChangePasswordPage.CurrentPasswordPlaceholder,
				IsPassword = true
			};
			// These bindings take effect once SetupLayout sets the TableView's BindingContext to
			// the Password model, which the cells inherit.
			this.CurrentPasswordCell.ValueEntry.SetBinding(Entry.TextProperty, (Password p) => p.CurrentPassword);

			this.NewPasswordCell = new Member.Base.Cells.EntryCell
			{
				Label = this.Localization.SettingsChangePasswordPage.NewPasswordLabel,
				Placeholder = this.Localization.SettingsChangePasswordPage.NewPasswordPlaceholder,
				IsPassword = true
			};
			this.NewPasswordCell.ValueEntry.SetBinding(Entry.TextProperty, (Password p) => p.NewPassword);

			this.ConfirmNewPasswordCell = new Member.Base.Cells.EntryCell
			{
				Label = this.Localization.SettingsChangePasswordPage.ConfirmNewPasswordLabel,
				Placeholder = this.Localization.SettingsChangePasswordPage.ConfirmNewPasswordPlaceholder,
				IsPassword = true
			};
			this.ConfirmNewPasswordCell.ValueEntry.SetBinding(Entry.TextProperty, (Password p) => p.PasswordConfirmation);

			// This overwrites the localized text set in base.SetupControls, so the base call must
			// run first.
			this.AcceptButton.Text = "CHANGE";
		}

		protected override void SetupLayout()
		{
			base.SetupLayout();
			/* Setup Layout */
			this.TableView = new App.Platform.Forms.Controls.TableView
			{
				Root = new TableRoot(string.Empty)
				{
					new TableSection(string.Empty)
					{
						this.CurrentPasswordCell,
						this.NewPasswordCell,
						this.ConfirmNewPasswordCell
					}
				}
			};

			// The model is created here, so AcceptEula relies on SetupLayout having run before the
			// button is pressed.
			this.Model = new Password();

			this.TableView.BindingContext = this.Model;

			this.Content =
				new StackLayout
				{
					Children = {
						new ScrollView
						{
							Content = new StackLayout
							{
								Children =
								{
									this.LogoImage,
									new StackLayout
									{
										ClassId = "Hint",
										Children =
										{
											new Label
											{
												Text = "Please change your password"
											}
										}
									},
									this.TableView,
									new StackLayout
									{
										ClassId="Buttons",
										Children =
										{
											this.AcceptButton
										}
									}
								}
							}
						}
					}
				};
		}

		/// <summary>
		/// Unlike the base page, this ignores Confirmation and posts no confirmation. The only
		/// server call is the password change.
		/// </summary>
		protected async override void AcceptEula()
		{
			var request = new Request
			{
				User = this.Model
			};

			var response = await new SessionsController().ChangePasswordAsync(request);

			// Only the first error is reported, even when several come back.
			if (response.User.Errors.Count > 0)
			{
				Member.Base.Api.Models.Serialize.Error.Index error = response.User.Errors[0];

				string message = "Unkown error";
				try
				{
					// The message is looked up by the error's On field, then by its Type. A
					// missing key or null throws, and the empty catch keeps the fallback text.
					message = this.Localization.SettingsChangePasswordPage.Errors[error.On][error.Type];
				}
				catch
				{ }

				await this.DisplayAlert(
					"Error", message,
					"OK");

				return;
			}

			// SetResult, unlike the base's TrySetResult, throws InvalidOperationException if the
			// task has already completed.
			taskSource.SetResult(true);
		}
	}
}
