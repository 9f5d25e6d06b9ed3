/*
 * Builds a login screen in code: SetupControls creates the entries and buttons, and SetupLayout
 * places them in a RelativeLayout whose constraints subtract KeyboardHeight so the form moves
 * clear of the on-screen keyboard. LogIn sends the entered email and password with a fixed
 * "client" role to SessionsController.AuthAsync and hands the response to OnLoginSucceeded or
 * OnLoginFailed. The login button shows a loading state for the duration of the request.
 * Subclasses switch on the join button, the footer image and a start animation through virtual
 * hooks, and SetupLayout reads controls that SetupControls must already have created.
 */
namespace Member.Base.Pages.Auth
{
	using System;
	using App.Platform.Api;
	using Api.Controllers;
	using Api.Models.Sessions.Auth;
	using App.Platform.Commands.Navigation;
	using App.Platform.Ioc.SimpleAdvancedInjector;
	using App.Platform.Forms.Controls;
	using global::Xamarin.Forms;
	using XLabs.Ioc;

	[Provides(typeof(LoginPage))]
	public class LoginPage : BaseLoginPage
	{
		public LoginPage() : base()
		{
            ApplyStartAnimation();
			// Registers this instance as ILoginPage in the container, so later resolutions of
			// ILoginPage return this page.
			Resolver.Resolve<IDependencyContainer>().Register<ILoginPage>(this);
		}

		public StackLayout OuterStackLayout { get; set; }

		public StackLayout InnerStackLayout { get; set; }

		public Image BackgroundImageControl { get; set; }

		public Image LogoImage { get; set; }

		public XLabs.Forms.Controls.ExtendedEntry LoginEntry { get; set; }

		public XLabs.Forms.Controls.ExtendedEntry PasswordEntry { get; set; }

		public Button LoginButton { get; set; }

		public LoadingStackLayout LoginButtonLoadingStackLayout { get; set; }

		public Button ForgotPasswordButton { get; set; }

        public Button JoinButton { get; set; }

		public Image PoweredByBrasaliaImage { get; set; }

        protected override void SetupControls()
		{
			LoginEntry = new ExtendedEntry {
				Placeholder = Localization.LoginPage.UsernamePlaceholder,
				Keyboard = Keyboard.Email,
                StyleId = "LoginEntry",
				IOSReturnKey = ExtendedEntry.IOSReturnKeyEnum.Next
			};
			// The keyboard's Next key on the email field moves focus to the password field.
			LoginEntry.Completed += (sender, e) => this.PasswordEntry.Focus();

			PasswordEntry = new ExtendedEntry {
				Placeholder = Localization.LoginPage.PasswordPlaceholder,
				IsPassword = true,
                StyleId = "PasswordEntry",
				IOSReturnKey = ExtendedEntry.IOSReturnKeyEnum.Go
			};
			// The Go key runs the same command as tapping the login button, so both paths reach
			// LogIn.
			PasswordEntry.Completed += (sender, e) => this.LoginButton.Command.Execute(null);

			LoginButton = new Button {
				Text = Localization.LoginPage.LoginButtonText,
				Command = new Command (LogIn)
			};

			// LoginButton sits inside this layout so that LockScreen and UnlockScreen can show or
			// hide its loading state through IsLoading.
			LoginButtonLoadingStackLayout = new LoadingStackLayout {
				Children = {
					LoginButton
				}
			};
				
			ForgotPasswordButton = new Button {
				Text = Localization.LoginPage.ForgotPasswordButtonText,
				Command = new Command (ForgotPassword),
                ClassId = "ForgotButton"
			};

            JoinButton = new Button
            {
                Text = Localization.LoginPage.JoinButtonText,
                Command = new RootNavigationCommand<AsyncContentPageIntent, JoinPage>(),
                ClassId = "JoinButton"
            };

            PoweredByBrasaliaImage = new Image
            {
                ClassId = "PoweredByBrasalia"
            };

		}

		protected override void SetupLayout()
		{
			var buttons = new StackLayout {
				ClassId = "Buttons",
				Children = {
					ForgotPasswordButton
				}
			};

            // The join button is added only when a subclass overrides ShowJoinNowButton to return
            // true.
            if (ShowJoinNowButton())
            {
                buttons.Children.Add(JoinButton);
            }

			InnerStackLayout = new StackLayout {
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Children = {
					LoginEntry,
					PasswordEntry,
					LoginButtonLoadingStackLayout,
					buttons

				}
			};

			OuterStackLayout = new StackLayout {
				Children = {
					InnerStackLayout
				}
			};

			BackgroundImageControl = new Image();

			// The background keeps the full page size but moves up by KeyboardHeight, and the
			// outer stack's height shrinks by the same amount so the centred inner stack stays
			// visible.
			Content = new RelativeLayout ();

			(Content as RelativeLayout).Children.Add(
				BackgroundImageControl,
				p => 0,
				p => -KeyboardHeight,
				p => p.Width,
				p => p.Height
			);

			(Content as RelativeLayout).Children.Add(
				OuterStackLayout,
				p => 0,
				p => 0,
				p => p.Width,
				p => (p.Height - KeyboardHeight)
			);

			// LogoImage is not assigned in this class, so the logo appears only if a subclass sets
			// it before layout. For example, with a page height of 800 and no keyboard, the top of
			// the 150×150 logo is at (400 - 150) / 2 - 50 = 75. A 300-point keyboard moves it to
			// -75.
			if(LogoImage != null)
			{
				(Content as RelativeLayout).Children.Add(
					LogoImage,
					p => (p.Width - 150) / 2,
					p => ((p.Height / 2) - 150) / 2 - 50 - (KeyboardHeight/2),
					p => 150,
					p => 150
				);
			}

			if (ShowPoweredByBrasaliaLogo()) 
			{
                // The image is pinned to the bottom right. On a 400×800 page with no keyboard it
                // is 200 wide and 38 tall (0.19 × 200), at x = 180 and y = 800 - 38 - 20 = 742.
                double aspect = 0.19;
                int padding = 20;
                var widthFraction = 0.5;
                (Content as RelativeLayout).Children.Add(
                    PoweredByBrasaliaImage, 
                    p => p.Width - (widthFraction * p.Width) - padding,
                    p => p.Height - KeyboardHeight - (widthFraction * aspect * p.Width) - padding,
                    p => widthFraction * p.Width,
                    p => widthFraction * aspect * p.Width
                );
			}
		}

		protected virtual bool ShowPoweredByBrasaliaLogo ()
		{
			return false;
		}

        protected virtual bool ShowJoinNowButton()
        {
            return false;
        }

	    public override void OnKeyboardShown()
	    {
	        // Forcing a layout makes the constraint lambdas read the new KeyboardHeight. This runs
	        // on the main thread inside IOSAnimate.
	        Device.BeginInvokeOnMainThread(() => 
	        {
                IOSAnimate(() => 
                {
	                (Content as RelativeLayout).ForceLayout();
	            });
	        });
	    }

        protected virtual void ApplyStartAnimation()
        { 
        }
            
		/// <summary>
		/// The screen is locked before the request is sent. It is unlocked only on failure, so
		/// after a successful login it stays locked.
		/// </summary>
		protected async void LogIn()
		{
			var request = new Request()
			{
				Email = this.LoginEntry.Text,
				Password = PasswordEntry.Text,
				Roles = new System.Collections.Generic.List<string>{ "client" }
			};

			LockScreen();

			var response = await new SessionsController().AuthAsync(request);

			if(response.StatusCode == StatusCode.OK)
			{
				OnLoginSucceeded(response);
			}
			else
			{
				UnlockScreen();

				OnLoginFailed();
			}
		}

		/// <summary>
		/// Puts the given email into the login entry, clears the password field and then runs the
		/// normal LogIn path.
		/// </summary>
		public override void BackdoorLoginAsUser(string email)
		{
			this.LoginEntry.Text = email;
			this.PasswordEntry.Text = string.Empty;
			LogIn();
		}

        protected virtual string TestUserAccount()
        {
            return "member@brasalia.com";
        }

		protected async void ForgotPassword()
		{
			// A blank or whitespace-only email shows an alert and returns before any request is
			// sent.
			if (string.IsNullOrWhiteSpace(LoginEntry.Text))
			{
				await DisplayAlert(Localization.LoginPage.NoEmailForPasswordResetAlert);
				return;
			}

			var request = new global::Member.Base.Api.Models.Sessions.ForgotPassword.Request()
			{
				User = new global::Member.Base.Api.Models.Sessions.ForgotPassword.Request.UserHash()
				{
					Email = LoginEntry.Text
				}
			};

			var response = await new SessionsController().ForgotPasswordAsync(request);

			if (response.StatusCode == StatusCode.OK)
			{
				await DisplayAlert(Localization.LoginPage.SuccessfullPasswordResetAlert);
			}
			else
			{
				await DisplayAlert(Localization.LoginPage.FailedForPasswordResetAlert);
			}
		}

		public override void LockScreen()
		{
			LoginButtonLoadingStackLayout.IsLoading = true;
		}

		public override void UnlockScreen()
		{
			LoginButtonLoadingStackLayout.IsLoading = false;
		}
	}
}
