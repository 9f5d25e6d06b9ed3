/*
 * Builds a sign-up screen with first name, surname and email entries, a join button inside a
 * loading layout, a button that opens the login page, and an optional logo. SetupControls creates
 * the controls and chains their Completed events so each entry hands focus to the next and the
 * email entry fires the join command. SetupLayout reads those controls, so it must run after
 * SetupControls, and places them in a RelativeLayout whose constraints subtract KeyboardHeight.
 * Join sends the combined name and email through SessionsController, then either navigates to
 * JoinSuccessPage or shows an alert. OnKeyboardShown forces a relayout so the constraints pick up
 * the new keyboard height.
 */
using App.Platform.Forms;
using App.Platform.Forms.Controls;
using App.Platform.Ioc.SimpleAdvancedInjector;
using Member.Base.Api.Controllers;
using Member.Base.Api.Models.Sessions.SignUp;
using System;
using XLabs.Forms.Controls;
using XLabs.Ioc;
using Xamarin.Forms;
using App.Platform.Commands.Navigation;
using SignUp = Member.Base.Api.Models.Sessions.SignUp;

namespace Member.Base.Pages.Auth
{
  [Provides(typeof(JoinPage))]
  public class JoinPage : AsyncContentPage
  {
    protected override void SetupControls()
    {
      base.SetupControls();

      BackgroundImageControl = new Image();

      FirstNameEntry = new App.Platform.Forms.Controls.ExtendedEntry
      {
        Placeholder = this.Localization.JoinPage.FirstnamePlaceholder,
        StyleId = "FirstNameEntry",
        IOSReturnKey = App.Platform.Forms.Controls.ExtendedEntry.IOSReturnKeyEnum.Next
      };

      // The lambda reads SurnameEntry when the event fires, not now, so it can use a control that
      // is assigned further down.
      FirstNameEntry.Completed += (Sender, e) => SurnameEntry.Focus();

      SurnameEntry = new App.Platform.Forms.Controls.ExtendedEntry
      {
        Placeholder = this.Localization.JoinPage.SurnamePlaceholder,
        StyleId = "SurnameEntry",
        IOSReturnKey = App.Platform.Forms.Controls.ExtendedEntry.IOSReturnKeyEnum.Next
      };

      SurnameEntry.Completed += (Sender, e) => EmailEntry.Focus();

      EmailEntry = new App.Platform.Forms.Controls.ExtendedEntry
      {
        Placeholder = this.Localization.JoinPage.EmailPlaceholder,
        StyleId = "EmailEntry",
        Keyboard = Keyboard.Email,
        IOSReturnKey = App.Platform.Forms.Controls.ExtendedEntry.IOSReturnKeyEnum.Join
      };

      // Pressing the return key on the email entry runs the same command as tapping JoinButton;
      // JoinButton is assigned below and looked up only when the event fires.
      EmailEntry.Completed += (Sender, e) => JoinButton.Command.Execute(null);

      JoinButton = new Button
      {
        Text = this.Localization.JoinPage.JoinButtonText,
        Command = new Command(Join)
      };

      // Wrapping the button lets Join show a loading state through IsLoading while the request
      // runs.
      JoinButtonLoadingStackLayout = new LoadingStackLayout
      {
        Children = 
        {
          JoinButton
        }
      };

      // Resolves the registered platform Application and casts it to this app's Application to
      // reach ShowLoginPage.
      SignInButton = new Button
      {
        Text = this.Localization.JoinPage.SignInButtonText,
        Command = new Command
        (
          ()  =>
          {
            (XLabs.Ioc.Resolver.Resolve<App.Platform.Forms.Application>() as Application).ShowLoginPage();
          }
        ),
        ClassId = "SignInButton"
      };

      PoweredByBrasaliaImage = new Image
      {
        ClassId = "PoweredByBrasalia"
      };
    }

    protected override void SetupLayout()
    {
      base.SetupLayout();

      OuterStackLayout = new StackLayout
      {
        Children =
        {
          (InnerStackLayout = new StackLayout
          {
            VerticalOptions = LayoutOptions.CenterAndExpand,
            Children =
            {
              FirstNameEntry,
              SurnameEntry,
              EmailEntry,
              JoinButtonLoadingStackLayout,
              new StackLayout
              {
                ClassId = "Buttons",
                Children =
                {
                  SignInButton
                }
              }
            }
          })
        }
      };

      // Constraint lambdas are evaluated on each layout pass, so a changed KeyboardHeight takes
      // effect once OnKeyboardShown forces a relayout. The background moves up by the keyboard
      // height at full size, while the form shrinks to stay above the keyboard.
      Content = new RelativeLayout();

      (Content as RelativeLayout).Children.Add
      (
        BackgroundImageControl,
        (P) => 0,
        (P) => -KeyboardHeight,
        (P) => P.Width,
        (P) => P.Height
      );

      (Content as RelativeLayout).Children.Add
      (
        OuterStackLayout,
        (P) => 0,
        (P) => 0,
        (P) => P.Width,
        (P) => P.Height - KeyboardHeight
      );

      // The logo is half the parent width wide and 0.19 of that wide in height, inset 20 from the
      // right edge and 20 above the keyboard. For a 400 by 800 parent with no keyboard, it is 200
      // by 38 at x 180, y 742.
      if (ShowPoweredByBrasaliaLogo())
      {
        (Content as RelativeLayout).Children.Add
        (
          PoweredByBrasaliaImage,
          (P) => P.Width - 0.5 * P.Width - 20,
          (P) => P.Height - KeyboardHeight - 0.5 * 0.19 * P.Width - 20,
          (P) => 0.5 * P.Width,
          (P) => 0.5 * 0.19 * P.Width
        );
      }
    }

    /// <summary>
    /// A subclass can override this to return false and leave the logo out of the layout.
    /// </summary>
    protected virtual Boolean ShowPoweredByBrasaliaLogo()
    {
      return true;
    }

    public StackLayout OuterStackLayout
    {
      get;
      set;
    }

    public StackLayout InnerStackLayout
    {
      get;
      set;
    }

    public Image BackgroundImageControl
    {
      get;
      set;
    }

    public XLabs.Forms.Controls.ExtendedEntry FirstNameEntry
    {
      get;
      set;
    }

    public XLabs.Forms.Controls.ExtendedEntry SurnameEntry
    {
      get;
      set;
    }

    public XLabs.Forms.Controls.ExtendedEntry EmailEntry
    {
      get;
      set;
    }

    public Button JoinButton
    {
      get;
      set;
    }

    public Button SignInButton
    {
      get;
      set;
    }

    public LoadingStackLayout JoinButtonLoadingStackLayout
    {
      get;
      set;
    }

    public Image PoweredByBrasaliaImage
    {
      get;
      set;
    }

    /// <summary>
    /// The first and last names are joined with one space. IsLoading is cleared after both the
    /// success and the failure branch.
    /// </summary>
    protected async void Join()
    {
      JoinButtonLoadingStackLayout.IsLoading = true;

      SignUp.Request request = new SignUp.Request();

      request.User = new SignUp.Request.UserHash
      {
        Name = FirstNameEntry.Text + " " + SurnameEntry.Text,
        Email = EmailEntry.Text
      };

      SignUp.Response response = await new SessionsController().SignUpAsync(request);

      if (response.StatusCode == App.Platform.Api.StatusCode.OK)
      {
        // On an OK status, moves to JoinSuccessPage through a root navigation command.
        new RootNavigationCommand<AsyncContentPageIntent, JoinSuccessPage>(null).Execute(null);
      }
      else
      {
        await DisplayAlert(this.Localization.JoinPage.FailureAlert);
      }

      JoinButtonLoadingStackLayout.IsLoading = false;
    }

    public override void OnKeyboardShown()
    {
      // Runs the relayout on the main thread, passing it to IOSAnimate, so the form slides to the
      // new keyboard-adjusted constraints.
      Device.BeginInvokeOnMainThread
      (
        () =>
        {
          IOSAnimate
          (
            () =>
            {
              (Content as RelativeLayout).ForceLayout();
            }
          );
        }
      );
    }
  }
}
