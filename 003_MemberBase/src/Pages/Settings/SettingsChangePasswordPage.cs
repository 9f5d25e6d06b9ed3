/*
 * Collects the current, new and repeated password in three masked entry rows and submits them as a
 * change-password request. Each entry's text is bound to a property of a Password model.
 * SetupControls declares the bindings, but they only take effect once SetupLayout creates the
 * model and makes it the table view's binding context, so SetupControls has to run first. The
 * toolbar Save button sends that model through SessionsController. It then reports either the
 * first returned error, translated from a nested localized table, or a fixed success message.
 */
namespace Member.Base.Pages.Settings
{
    using Api.Controllers;
    using Api.Models.Serialize.User;
    using Api.Models.Sessions.ChangePassword;
    using App.Platform.Forms.Controls;
    using App.Platform.Ioc.SimpleAdvancedInjector;
    using EntryCell = Cells.EntryCell;
    using TableView = App.Platform.Forms.Controls.TableView;
    using System;
    using System.Threading.Tasks;
    using Xamarin.Forms;

    /// <summary>
    /// Defines a settings change password content page
    /// </summary>
    [Provides(typeof(SettingsChangePasswordPage))]
    public class SettingsChangePasswordPage
        : AsyncContentPage
    {
        /// <summary>
        /// Initializes a new instance of the SettingsChangePasswordPage class
        /// </summary>
        public SettingsChangePasswordPage()
            : base()
        {
        }

        /// <summary>
        /// Gets or sets the current password cell
        /// </summary>
        public EntryCell CurrentPasswordCell
        { get; set; }

        /// <summary>
        /// Gets or sets the new password cell
        /// </summary>
        public EntryCell NewPasswordCell
        { get; set; }

        /// <summary>
        /// Gets or sets the confirm new password cell
        /// </summary>
        public EntryCell ConfirmNewPasswordCell
        { get; set; }

        /// <summary>
        /// Gets or sets the table view
        /// </summary>
        protected TableView TableView
        { get; set; }

        /// <summary>
        /// Gets or sets the model
        /// </summary>
        protected Password Model
        { get; set; }

        /// <summary>
        /// Sets up the controls
        /// </summary>
        protected override void SetupControls()
        {
            Title = Localization.SettingsChangePasswordPage.Title;

            this.CurrentPasswordCell = new EntryCell {
                Label = this.Localization.SettingsChangePasswordPage.CurrentPasswordLabel,
                Placeholder = this.Localization.SettingsChangePasswordPage.CurrentPasswordPlaceholder,
                IsPassword = true
            };

            // Entry.Text binds two-way by default, so typing writes CurrentPassword on the model.
            // There is no binding context yet, so the binding stays inactive until one is
            // inherited.
            this.CurrentPasswordCell.ValueEntry.SetBinding<Password>(Entry.TextProperty, p => p.CurrentPassword);

            this.NewPasswordCell = new EntryCell {
                Label = this.Localization.SettingsChangePasswordPage.NewPasswordLabel,
                Placeholder = this.Localization.SettingsChangePasswordPage.NewPasswordPlaceholder,
                IsPassword = true
            };

            this.NewPasswordCell.ValueEntry.SetBinding<Password>(Entry.TextProperty, p => p.NewPassword);

            this.ConfirmNewPasswordCell = new EntryCell {
                Label = this.Localization.SettingsChangePasswordPage.ConfirmNewPasswordLabel,
                Placeholder = this.Localization.SettingsChangePasswordPage.ConfirmNewPasswordPlaceholder,
                IsPassword = true
            };

            this.ConfirmNewPasswordCell.ValueEntry.SetBinding<Password>(Entry.TextProperty, p => p.PasswordConfirmation);
        }

        /// <summary>
        /// Setups the layout
        /// </summary>
        protected override void SetupLayout()
        {
            // A fresh model starts all three fields empty. The bindings declared in SetupControls
            // pick it up only through the BindingContext assignment below.
            this.Model = new Password();

            this.TableView = new TableView
            {
                Root = new TableRoot(string.Empty)
                {
                    new TableSection(string.Empty)
                    {
                        // Rows appear in this order: current, new, then confirmation.
                        this.CurrentPasswordCell,
                        this.NewPasswordCell,
                        this.ConfirmNewPasswordCell
                    }
                }
            };

            // Cells in the table inherit this context, which activates the three bindings on their
            // entries.
            this.TableView.BindingContext = this.Model;

            Content = new StackLayout
            {
                Children =
                {
                    this.TableView
                }
            };
        }

        /// <summary>
        /// Sets up the toolbar
        /// </summary>
        protected override void SetupToolbar()
        {
            // The command ignores its argument and awaits Save, so each tap sends a new request.
            this.ToolbarElements.Add(new Button
            {
                ClassId = "ToolbarSaveButton",
                Command = new Command(async arg => await Save()),
                Text = this.Localization.SettingsChangePasswordPage.SaveButtonText
            });
        }

        /// <summary>
        /// Saves the changes
        /// </summary>
        protected virtual async Task Save()
        {
            // The request carries the same model instance the entries write into, so it holds
            // exactly what was typed at the moment of the tap.
            var request = new Request
            {
                User = this.Model
            };

            var response = await new SessionsController().ChangePasswordAsync(request);

            // A non-empty error list marks failure; only the first error is shown even when
            // several come back.
            if (response.User.Errors.Count > 0)
            {
                var error = response.User.Errors[0];

				// Text shown when no localized message can be found for the error.
				var message = "Unkown error";
                try
                {
                    // The lookup goes first by the field the error is on, then by its type. If
                    // either key is absent or the lookup throws for any reason, the empty catch
                    // keeps the fallback text above.
                    message = this.Localization.SettingsChangePasswordPage.Errors[error.On][error.Type];
                }
                catch
                {
                }

                await DisplayAlert("Error", message, "OK");
            }
            else
            {
                // After success the model and the entries keep the typed values.
                await DisplayAlert("Success", "Your password has been updated successfully.", "OK");
            }
        }
    }
}
