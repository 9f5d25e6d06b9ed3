/*
 * Starts the member app and then routes the user between the login, commitment, tutorial and
 * menu-driven home screens. OnConfigured runs a fixed sequence. It first loads the JSON
 * configuration into the container, because the push client, the HTTP service client and later
 * steps all resolve that configuration from there. It then registers the merged stylesheet, wires
 * logout, fills the shared Localization object and shows a login page. After login, ShowHomePage
 * runs the commitment step, the optional tutorial and the root page in that order. MasterPage
 * holds the master-detail page that SetDetailPage and ShowTutorial later reuse, and virtual
 * Should... methods let a subclass switch steps on or off.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

using App.Platform.Api.Integrations.Parse;
using App.Platform.Api.Network;
using App.Platform.Forms;
using App.Platform.Forms.Configuration;
using App.Platform.Forms.FSS;
using App.Platform.Ioc.SimpleAdvancedInjector;

using Member.Base.Api;
using Member.Base.Api.Controllers;
using Member.Base.Models;
using Member.Base.Models.Settings;
using Member.Base.Pages.Auth;
using Member.Base.Pages.Commitment;
using Member.Base.Pages.Menu;
using Member.Base.Pages.Tutorial;

using Newtonsoft.Json.Linq;

using XLabs.Ioc;

using Xamarin.Forms;

using AppDomain = App.Platform.Forms.AppDomain;
using ContentPage = App.Platform.Forms.Pages.ContentPage;
using Cookie = System.Net.Cookie;
using NavigationPage = App.Platform.Forms.Pages.NavigationPage;

namespace Member.Base {
  /// <summary>
  /// The attribute asks the injector to hand out this class, as one shared instance, whenever the
  /// platform Application type is requested. InitializeConfiguration relies on this when it
  /// resolves the Application to find the assembly that holds Configuration.json.
  /// </summary>
  [Provides(typeof(App.Platform.Forms.Application), Singleton = true)]
  public class Application : App.Platform.Forms.Application {
    /// <summary>
    /// Rebuilt on every read: the base assembly's stylesheet JSON is loaded first and the app
    /// assembly's stylesheet JSON is merged onto it. With Json.NET's default merge, a property
    /// present in both takes the app's value, nested objects merge key by key, and arrays are
    /// concatenated rather than replaced. For example, base {"Button":{"Color":"a","Size":1}}
    /// merged with app {"Button":{"Color":"b"}} gives Color "b" and Size 1.
    /// </summary>
    protected JObject StylesJson {
      get {
        var appDomain = Resolver.Resolve<AppDomain>();
        var baseAssemblyStylesJson = new Json(@"Stylesheets/", new[] { appDomain.BaseAssembly }).Data;
        var appAssemblyStylesJson = new Json(@"Stylesheets/", new[] { appDomain.AppAssembly }).Data; // Overriden styles
        // Merge changes baseAssemblyStylesJson in place, so the base object itself becomes the
        // merged result returned below.
        baseAssemblyStylesJson.Merge(appAssemblyStylesJson);
        return baseAssemblyStylesJson;
      }
    }

    /* Initialization */

    public override void OnConfigured() {
      // Must run first: InitializeParse, the argument of InitializeServiceClient and later steps
      // all resolve the configuration object this call registers.
      InitializeConfiguration();
      InitializeParse();
      // The base URL is read from configuration here, so the null fallback inside
      // InitializeServiceClient only matters for other callers.
      InitializeServiceClient(Resolver.Resolve<Member.Base.Api.Configuration>().BaseUrl);
      // Runs after configuration is registered; the stylesheet itself is built only from assembly
      // resources, not from configuration.
      InitializeStylesheets();

      // Subscribes LogOut once per call. Calling SetupEvents a second time would add the handler
      // again, and every UserLogOut event would then run logout twice.
      SetupEvents();
      // Localization is filled before SetupPageOverrides and before the login page is set, so both
      // already see the default texts.
      SetupLocalization();
      SetupPageOverrides();

      // The login page becomes the main page before push registration is attempted on the next
      // line.
      ShowLoginPage();

      TryRegisteringForPushNotifications();
    }

    /// <summary>
    /// Forwards the device token to the push client. The returned task is not awaited, so this
    /// returns at once and the outcome of the upload is not observed here.
    /// </summary>
    public override void OnPushNotificationTokenObtained(string deviceToken) {
      Resolver.Resolve<IParseClient>().SetPushTokenAsync(deviceToken);
    }

    /// <summary>
    /// Configures the shared push client from the configuration's Parse section plus the app
    /// identifier and version, then announces the installation. When the section is absent, the
    /// client is left as it was and no notice is sent.
    /// </summary>
    protected void InitializeParse() {
      var configuration = Resolver.Resolve<Member.Base.Api.Configuration>();
      var parseSettings = configuration.Parse;

      if (parseSettings == null) {
        return;
      }

      var parseClient = Resolver.Resolve<IParseClient>();
      parseClient.ApplicationId = parseSettings.ApplicationId;
      parseClient.RestApiKey = parseSettings.RestApiKey;
      parseClient.ClientKey = parseSettings.ClientKey;
      parseClient.AppId = configuration.App;
      parseClient.AppVersion = configuration.Version;

      // Not awaited, so startup continues while the installation notice is still being sent.
      parseClient.NoticeInstallationAsync();
    }

    /// <summary>
    /// Registers a single JsonStylesheet built from the merged StylesJson as the Stylesheet
    /// service. The JSON is read once, at this point, and is not reloaded afterwards.
    /// </summary>
    protected void InitializeStylesheets() {
      var container = Resolver.Resolve<IDependencyContainer>();

      container.Register<Stylesheet>(new App.Platform.Forms.FSS.Stylesheets.JsonStylesheet(StylesJson));
    }

    /// <summary>
    /// Reads Configuration.json and registers the deserialized Member.Base.Api.Configuration in the
    /// container for every later step.
    /// </summary>
    protected void InitializeConfiguration() {
      var container = Resolver.Resolve<XLabs.Ioc.IDependencyContainer>();

      // GetType returns the runtime type. If the resolved Application is a derived class,
      // Configuration.json is therefore looked up in that class's assembly rather than in this
      // one.
      var json = new App.Platform.Forms.Configuration.Json(
        "Configuration.json",
        new[] { Resolver.Resolve<App.Platform.Forms.Application>().GetType().GetTypeInfo().Assembly }
      );

      var configuration = json.As<Member.Base.Api.Configuration>();

      // The factory lambda returns the same captured object on each resolve. Every consumer shares
      // one configuration instance, and a change made to it is visible everywhere.
      container.Register(r => configuration);
    }

    /// <summary>
    /// Builds the JSON service client for the API base URL, seeds its cookie container with three
    /// identifying cookies and registers it as the IServiceClient.
    /// </summary>
    protected override void InitializeServiceClient(string baseUrl) {
      // A null argument falls back to the configured base URL.
      baseUrl = baseUrl ?? Resolver.Resolve<Member.Base.Api.Configuration>().BaseUrl;
      var serviceClient = new ModernJsonClient(baseUrl);
      var container = Resolver.Resolve<XLabs.Ioc.IDependencyContainer>();

      // System.Uri throws on a malformed or relative URL, so a bad BaseUrl fails here, before the
      // client is registered.
      var baseUri = new System.Uri(baseUrl);

      // Each cookie is bound to the base URI's host with path "/", so the container attaches it to
      // every request sent under that root. HttpOnly false leaves the cookie readable outside
      // plain HTTP.
      serviceClient.CookieContainer.Add(baseUri, new Cookie("app_id", Resolver.Resolve<Member.Base.Api.Configuration>().App) {
        Path = "/",
        HttpOnly = false
      });

      // Device.OS is a TargetPlatform value written in lower case; for example iOS becomes "ios"
      // and Android becomes "android".
      serviceClient.CookieContainer.Add(baseUri, new Cookie("platform", Device.OS.ToString().ToLower()) {
        Path = "/",
        HttpOnly = false
      });

      // The identifier reported by the XLabs device service becomes the visitor_uuid cookie value.
      serviceClient.CookieContainer.Add(baseUri, new Cookie("visitor_uuid", Resolver.Resolve<XLabs.Platform.Device.IDevice>().Id) {
        Path = "/",
        HttpOnly = false
      });

      // Registered only after all three cookies are added, so any code that resolves
      // IServiceClient gets a client that already carries them.
      container.Register<IServiceClient>(serviceClient);
    }

    public void SetupEvents() {
      Events.UserLogOut += LogOut;
    }

    /// <summary>
    /// Ends the server session, then clears stored remember-me data and returns to the login page.
    /// ContinueWith without options runs on success, fault and cancellation alike, so the local
    /// logout happens even when the server call fails.
    /// </summary>
    public void LogOut() {
      new SessionsController().DestroyAsync().ContinueWith(result => {
        // The deletion task is not awaited, and its continuation does nothing. The login page can
        // therefore appear before the stored data is gone.
        RememberMe.DeleteAll().ContinueWith(r => {});
        // The continuation may run off the UI thread, so the page switch is posted to the main
        // thread.
        Device.BeginInvokeOnMainThread(ShowLoginPage);
      });
    }

    /// <summary>
    /// Set by ShowRootPage. SetDetailPage, and ShowTutorial with switchToMasterPage true, read it,
    /// so they need ShowRootPage to have run first.
    /// </summary>
    public MasterDetailPage MasterPage { get; set; }

    /// <summary>
    /// Resolves a page by type and lets the caller set it up through the callback. It then
    /// refreshes the page, places it as MasterPage's detail inside a new NavigationPage and closes
    /// the menu. The callback runs before UpdateView, so values it sets are in place for the
    /// refresh. The resolved type must be a ContentPage.
    /// </summary>
    public void SetDetailPage(Type pageType, Action<object> callback = null) {
      var page = Resolver.Resolve(pageType) as ContentPage;

      if (callback != null) {
        callback(page);
      }

      page.UpdateView();

      // A new NavigationPage is created on each call, so the previous detail's navigation stack is
      // replaced rather than pushed onto.
      MasterPage.Detail = new NavigationPage(page);
      MasterPage.IsPresented = false;
    }

    /* Routing */

    async protected Task<bool> TutorialShown() {
      // Reads CurrentUser.Id from the session, so it needs a logged-in user; the result is the
      // Completed flag of that user's record.
      var completion = await TutorialCompletion.TutorialCompletionFor(Resolver.Resolve<Session>().CurrentUser.Id);

      return completion.Completed;
    }

    /// <summary>
    /// Routing after login. The commitment step runs first and must return true for anything else
    /// to happen; false means the user was logged out. When the tutorial is enabled and not yet
    /// completed, it is shown and awaited before the root page replaces it.
    /// </summary>
    public async void ShowHomePage() {
      if (await ShowCommitmentPage()) {
        if (ShouldShowTutorialPage()) {
          if (!(await TutorialShown())) {
            // switchToMasterPage stays false because ShowRootPage, called next, builds a new
            // MasterPage and sets it as the main page anyway.
            await ShowTutorial(switchToMasterPage: false);
          }
        }

        ShowRootPage();
      }
    }

    /// <summary>
    /// Builds a new master-detail page, with the menu as master and home wrapped in navigation as
    /// detail. It stores that page in MasterPage and makes it the main page. UpdateView is then
    /// called on home and menu after both are attached.
    /// </summary>
    protected virtual void ShowRootPage() {
      var menuPage = Resolver.Resolve<MenuPage>();
      var homePage = Resolver.Resolve<Member.Base.Pages.Home.HomePage>();

      MasterPage = new MasterDetailPage {
        Master = menuPage,
        Detail = new NavigationPage(homePage)
      };

      SetMainPage(MasterPage);

      homePage.UpdateView();
      menuPage.UpdateView();
    }

    /// <summary>
    /// Returns true when the user may go on: when the step is switched off, when the server lists
    /// no health commitment statement, or when the user accepts it. If the page's result is false,
    /// logout starts and false is returned, so ShowHomePage shows nothing more.
    /// </summary>
    async public virtual Task<bool> ShowCommitmentPage() {
      if (ShouldShowCommitmentPage()) {
        var response = await new Member.Base.Api.Controllers.Users.ConfirmationsController().IndexAsync(null);
        // Entries whose ConfirmationType is null are skipped. When several statements match, only
        // the first in the order the server returned is used.
        var confirmation = response.Confirmations.Where(c => c.ConfirmationType.HasValue && c.ConfirmationType.Value == Member.Base.Api.Models.Serialize.Confirmation.Index.ConfirmationTypeEnum.HealthCommitmentStatement).FirstOrDefault();

        if (confirmation != null) {
          var commitmentPage = Resolver.Resolve<CommitmentPage>();
          // The confirmation is set before UpdateView so that the refresh can use it.
          commitmentPage.Confirmation = confirmation;
          commitmentPage.UpdateView();
          SetMainPage(commitmentPage);
          if (!await commitmentPage.WaitForResult()) {
            LogOut();
            return false;
          }
        }
      }

      return true;
    }

    /// <summary>
    /// Virtual switches that a subclass overrides to shape the flow. By default the getting-started
    /// page is skipped, the commitment and tutorial steps run, and the standard login page is used.
    /// </summary>
    public virtual bool ShouldShowGettingStartedPage() { return false; }

    public virtual bool ShouldShowCommitmentPage() { return true; }

    public virtual bool ShouldShowTutorialPage() { return true; }

    public virtual bool ShouldUseOAuthLogin() { return false; }

    public virtual bool ShouldShowMultiloginPage() { return true; }

    /// <summary>
    /// Shows the getting-started page first when enabled and waits for it to finish, then sets
    /// either the OAuth or the standard login page. Being async void, it cannot be awaited by
    /// callers such as LogOut or OnConfigured.
    /// </summary>
    async public void ShowLoginPage() {
      if (ShouldShowGettingStartedPage()) {
        await ShowGettingStartedPage();
      }

      if (ShouldUseOAuthLogin()) {
        SetMainPage(Resolver.Resolve<OAuthLoginPage>());
      } else {
        SetMainPage(Resolver.Resolve<LoginPage>());
      }
    }

    /// <summary>
    /// Shows the tutorial as the main page, waits for the user to finish it and records completion
    /// for the current user, so a later TutorialShown check can see it. With switchToMasterPage
    /// true, MasterPage must already exist, or the IsPresented assignment throws.
    /// </summary>
    async public Task ShowTutorial(bool switchToMasterPage = false) {
      var tutorialPage = Resolver.Resolve<TutorialPage>();

      SetMainPage(tutorialPage);
      await tutorialPage.WaitForResult();
      // Needs a logged-in session, since it reads CurrentUser.Id.
      await TutorialCompletion.CompleteFor(Resolver.Resolve<Session>().CurrentUser.Id);

      if (switchToMasterPage) {
        SetMainPage(MasterPage);
        MasterPage.IsPresented = false;
      }
    }

    /// <summary>
    /// Sets the getting-started page and completes only when its WaitForResult task completes. This
    /// lets ShowLoginPage hold back the login page until then.
    /// </summary>
    async public Task ShowGettingStartedPage() {
      var gettingStartedPage = Resolver.Resolve<GettingStartedPage>();

      SetMainPage(gettingStartedPage);
      await gettingStartedPage.WaitForResult();
    }

    /* Setup */

    public virtual void SetupPageOverrides() { }

    /// <summary>
    /// Both backdoor entry points resolve whichever ILoginPage the container supplies and forward
    /// the call to it.
    /// </summary>
    public override void BackdoorCheckVersion() {
      Resolver.Resolve<ILoginPage>().CheckForNewVersion();
    }

    public override void BackdoorLoginAsUser(string email) {
      Resolver.Resolve<ILoginPage>().BackdoorLoginAsUser(email);
    }

    /* Localization */

    public virtual void SetupLocalizationOverrides() {
      // Replaces four default titles with section titles from the mobile application settings
      // response. It reads and writes the page objects that SetupLocalization creates, so it
      // relies on those already existing. If Sections is null, nothing changes.
      var applicationSettingsResponse = Resolver.Resolve<Member.Base.Api.Models.MobileApplications.Settings.Response>();
      var localization = Resolver.Resolve<Localization>();

      if (applicationSettingsResponse.Sections == null) {
        return;
      }

      // For each section kind, the first match wins; a missing section or a null title keeps the
      // current text. For example, a Classes section titled "Sessions" changes the services page
      // title from "Classes" to "Sessions".
      localization.ServicesPage.Title = applicationSettingsResponse.Sections.Where(x => x.Section == Member.Base.Api.Models.Serialize.MobileApplicationSection.Section.Classes).FirstOrDefault()?.Title ?? localization.ServicesPage.Title;
      // Products sections rename the packages page, Timetable renames the club schedule tab and
      // Trainers renames the trainers page.
      localization.ServicePackagesPage.Title = applicationSettingsResponse.Sections.Where(x => x.Section == Member.Base.Api.Models.Serialize.MobileApplicationSection.Section.Products).FirstOrDefault()?.Title ?? localization.ServicePackagesPage.Title;
      localization.SchedulePage.ClubScheduleTitle = applicationSettingsResponse.Sections.Where(x => x.Section == Member.Base.Api.Models.Serialize.MobileApplicationSection.Section.Timetable).FirstOrDefault()?.Title ?? localization.SchedulePage.ClubScheduleTitle;
      localization.TrainersPage.Title = applicationSettingsResponse.Sections.Where(x => x.Section == Member.Base.Api.Models.Serialize.MobileApplicationSection.Section.Trainers).FirstOrDefault()?.Title ?? localization.TrainersPage.Title;
    }

    /// <summary>
    /// Fills the shared Localization with default English texts. Each assignment swaps in a whole
    /// new page object, so earlier changes to that page, including any from
    /// SetupLocalizationOverrides, are lost if this runs later. A subclass override can call this
    /// base version first and then adjust single fields.
    /// </summary>
    public virtual void SetupLocalization() {
      var localization = Resolver.Resolve<Localization>();

      // With "{0}" as the format, the version text is shown unchanged with no label around it.
      localization.MenuPage = new Localization.MenuPageLocalization {
        VersionLabelFormat = "{0}",
        SettingsButton = "SETTINGS",
        LogoutButton = "LOG OUT"
      };

      // The \n in the button text splits the label over two lines.
      localization.GettingStartedPage = new Localization.GettingStartedPageLocalization {
        GettingStartedButtonText = "GET\nSTARTED",
        JoinButtonText = "JOIN NOW"
      };

      // Each AlertLocalization bundles the title, message and confirm-button text of one dialog.
      localization.LoginPage = new Localization.LoginPageLocalization {
        UsernamePlaceholder = "Your e-mail",
        PasswordPlaceholder = "Your password",
        LoginButtonText = "SIGN IN",
        ForgotPasswordButtonText = "Forgot password?",
        JoinButtonText = "Join now",
        OutdatedVersionAlert = new Localization.AlertLocalization {
          Title = "Old Version Detected",
          Text = "It appears that you are running an outdated version of the app. Please hit OK to update the application in order to continue.",
          ConfirmButton = "OK"
        },
        InvalidLoginAlert = new Localization.AlertLocalization {
          Title = "Error",
          Text = "E-mail or password is invalid.",
          ConfirmButton = "OK"
        },
        SuccessfullPasswordResetAlert = new Localization.AlertLocalization {
          Title = "Success",
          Text = "Your password has been reset successfully. Please check your email for further instructions.",
          ConfirmButton = "OK"
        },
        NoEmailForPasswordResetAlert = new Localization.AlertLocalization {
          Title = "Error",
          Text = "Please type your e-mail above to reset your password.",
          ConfirmButton = "OK"
        },
        FailedForPasswordResetAlert = new Localization.AlertLocalization {
          Title = "Error",
          Text = "Your password cannot be reset as there are no such email in the system.",
          ConfirmButton = "OK"
        }
      };

      // Join page placeholders and its single failure alert.
      localization.JoinPage = new Localization.JoinPageLocalization {
        FirstnamePlaceholder = "First name",
        SurnamePlaceholder = "Surname",
        EmailPlaceholder = "Email",
        JoinButtonText = "Join Now",
        SignInButtonText = "Sign In",
        FailureAlert = new Localization.AlertLocalization {
          Title = "Error",
          Text = "Failed to join.",
          ConfirmButton = "OK"
        }
      };

      localization.WorkoutsPage = new Localization.WorkoutsPageLocalization {
        Title = "My workouts",
        SearchPlaceholder = "Search workouts",
        SearchDescription = string.Empty
      };

      // The previous- and next-exercise button texts are set to empty strings.
      localization.WorkoutPage = new Localization.WorkoutPageLocalization {
        Title = "Workout",
        StartButton = "START",
        PauseButton = "PAUSE",
        StopButton = "STOP",
        ResumeButton = "RESUME",
        PrevExerciseButton = string.Empty,
        NextExerciseButton = string.Empty,
        MusicPickerTitle = "MODIFY MUSIC",
        MusicPickerDone = "DONE"
      };

      localization.WorkoutLandingPage = new Localization.WorkoutLandingPageLocalization {
        Title = "Workout",
        StartButton = "START",
        BuyButton = "BUY"
      };

      localization.PreviewExercisesPage = new Localization.PreviewExercisesPageLocalization {
        Title = "Preview exercises",
      };

      localization.AnnouncementsPage = new Localization.AnnouncementsPageLocalization {
        Title = "My media",
        SearchPlaceholder = "Search media"
      };

      localization.AnnouncementCategoriesPage = new Localization.AnnouncementCategoriesPageLocalization {
        Title = "Announcement categories",
        SearchPlaceholder = "Search announcement categories"
      };

      localization.AnnouncementCategoryPage = new Localization.AnnouncementCategoryPageLocalization {
        Title = string.Empty
      };

      localization.ServicesPage = new Localization.ServicesPageLocalization {
        Title = "Classes",
        SearchPlaceholder = "Search classes",
        SearchDescription = string.Empty
      };

      localization.ActivityCategoriesPage = new Localization.ActivityCategoriesPageLocalization {
        Title = "Activities",
        SearchPlaceholder = "Search activities",
        SearchDescription = string.Empty
      };

      // PersonalTitle carries a {0} slot for string formatting; for example, "Book {0}" with
      // "Yoga" gives "Book Yoga".
      localization.TrainerActivitiesPage = new Localization.TrainerActivitiesPageLocalization {
        Title = "Trainer Activities",
        PersonalTitle = "Book {0}",
        SearchPlaceholder = string.Empty
      };

      // D2 pads to two digits, so 5 and 7 give "Duration is 05:07". With 12, the group size format
      // gives "Maximum 12 attendees".
      localization.ServicePage = new Localization.ServicePageLocalization {
        Title = string.Empty,
        BookButtonText = "BOOK",
        DurationLabelFormat = "Duration is {0:D2}:{1:D2}",
        GroupSizeLabelFormat = "Maximum {0} attendees"
      };

      // TimeLabelFormat is a custom date-time pattern: 24-hour hours and minutes, the full weekday
      // name, then day/month and a four-digit year.
      localization.OccurrencePage = new Localization.OccurrencePageLocalization {
        Title = string.Empty,
        BookButtonText = "Book",
        TimeLabelFormat = "HH:mm dddd, dd/MM/yyyy",
        DurationLabelFormat = "{0:MM} Mins, ",
        GroupSizeLabelFormat = "{0} Attendees"
      };

      localization.HomePage = new Localization.HomePageLocalization {
        Title = "Home",
        BookClass = "Book a class",
        BookPT = "Book a PT"
      };

      // HeaderFormat spells out the weekday and month names in full. WeekOfText and the
      // late-cancel warning are plain texts, apart from WeekOfText's {0} slot.
      localization.SchedulePage = new Localization.SchedulePageLocalization {
        MyScheduleTitle = "My bookings",
        ClubScheduleTitle = "Timetable",
        TodayButtonText = "Today",
        WeekOfText = "Week of {0}",
        HeaderFormat = "dddd dd MMMM yyyy",
        NoOccurrencesText = "There are no classes this week",
        LateCancelWarning = "You are going to late cancel the appointment. You will be removed from the list of attendees and will not be refunded",
        LinkedClientsSubmenu = new Localization.SchedulePageLocalization.LinkedClientsSubmenuLocalization {
          Title = "Select users booking profile below",
          Close = "Close"
        }
      };

      // The \n sequences set the line breaks of the multi-line descriptions.
      localization.StopwatchPage = new Localization.StopwatchPageLocalization {
        Title = "Stopwatch",
        Description = "Get the most out of your own\nworkouts with the lap timer stopwatch.\n\nTo set up a five second countdown,\nselect the settings icon above"
      };

      localization.StopwatchSettingsPage = new Localization.StopwatchSettingsPageLocalization {
        Title = "Stopwatch settings",
        Description = "This five second countdown will\ngive you just enough time to get\nyourself ready for first interval.",
        Caption = "5 second countdown"
      };

      // BottomMenu holds the texts of the attachment action menu; the image and video attach
      // buttons both read "Modify".
      localization.FeedbackPage = new Localization.FeedbackPageLocalization {
        Title = "Feedback",
        PersonalTitle = "Message {0}",
        SendButtonText = "Send",
        TextAreaPlaceholder = "Write your feedback here...",
        NoneAttachButtonText = "Attach",
        ImageAttachButtonText = "Modify",
        VideoAttachButtonText = "Modify",
        NoneAttachmentDescriptionText = "No attachment",
        ImageAttachmentDescriptionText = "Image",
        VideoAttachmentDescriptionText = "Video",
        BottomMenu = new Localization.FeedbackPageLocalization.BottomMenuLocalization {
          PickImage = "Pick image",
          TakeImage = "Take image",
          PickVideo = "Pick video",
          TakeVideo = "Take video",
          Cancel = "Cancel",
          Remove = "Remove"
        }
      };

      localization.SettingsPage = new Localization.SettingsPageLocalization {
        Title = "Settings",
        LogOut = "Log out",
        Profile = "My Profile",
        ChangePassword = "Change Password"
      };

      // Labels and placeholders are paired per profile field.
      localization.SettingsProfilePage = new Localization.SettingsProfilePageLocalization {
        Title = "Profile",
        TitleLabel = "Title",
        SexLabel = "Gender",
        DateOfBirthLabel = "Birthdate",
        MobileNumberLabel = "Mobile no",
        WorkNumberLabel = "Work no",
        PhoneNumberLabel = "Phone no",
        Address1Label = "Address 1",
        Address2Label = "Address 2",
        Address3Label = "Address 3",
        TownLabel = "Town",
        PostcodeLabel = "Postcode",
        CountryLabel = "Country",
        NamePlaceholder = "Your name",
        TitlePlaceholder = "Your title",
        MobileNumberPlaceholder = "Your mobile no",
        PhoneNumberPlaceholder = "Your phone no",
        WorkNumberPlaceholder = "Your work no",
        Address1Placeholder = "Your address line 1",
        Address2Placeholder = "Your address line 2",
        Address3Placeholder = "Your address line 3",
        TownPlaceholder = "Your town",
        PostcodePlaceholder = "Your postcode",
        SaveButtonText = "Save"
      };

      // Errors map a server field name to error types, and each type to a message. A lookup needs
      // the exact key; for example, "password" with type Length gives the length message.
      localization.SettingsChangePasswordPage = new Localization.SettingsChangePasswordPageLocalization {
        Title = "Change password",
        CurrentPasswordLabel = "Old",
        CurrentPasswordPlaceholder = "Your old password",
        NewPasswordLabel = "New",
        NewPasswordPlaceholder = "Your new password",
        ConfirmNewPasswordLabel = "Confirm new",
        ConfirmNewPasswordPlaceholder = "Your new password",
        SaveButtonText = "Save",
        Errors = new Localization.ErrorsLocalization {
          {  "current_password", new Localization.ErrorLocalization { { Member.Base.Api.Models.Serialize.Error.Index.TypeEnum.IsIncorrect, "Your current password is incorrect" } } },
          {  "password", new Localization.ErrorLocalization { { Member.Base.Api.Models.Serialize.Error.Index.TypeEnum.Presence, "Please provide a new password" }, { Member.Base.Api.Models.Serialize.Error.Index.TypeEnum.Length, "Password must be 4 ... 40 characters long" } } },
          {  "password_confirmation", new Localization.ErrorLocalization { { Member.Base.Api.Models.Serialize.Error.Index.TypeEnum.Confirmation, "Password and confirmation don't match" } } },
        }
      };

      // Credit card page texts, including the failure messages shown when card verification or
      // checkout fails.
      localization.CreditCardPage = new Localization.CreditCardPageLocalization {
        Title = "Credit card",
        Description = "Please enter your credit card details.\n\nBy selecting BUY your card will be\nautomatically stored for future\npurchases.",
        BuyButtonText = "BUY",
        ErrorFailedToCreateStripeToken = "Credit card verification failed",
        CheckoutSuccessfullAlertTitle = "Purchase completed",
        CheckoutSuccessfullAlertText = "Thank you for your purchase. A receipt has been emailed to you.",
        ErrorDuringServicePackageCheckout = "Failed to purchase package. Please select another one."
      };

      localization.ServicePackagesPage = new Localization.ServicePackagesPageLocalization {
        Title = "Products",
        PersonalTitle = "{0}'s Packages",
        BottomTitle = "Packages",
        SearchPlaceholder = "Search products"
      };

      // The expiration suffixes cover day, week and month periods for a package's expiration
      // label.
      localization.ServicePackagePage = new Localization.ServicePackagePageLocalization {
        Title = string.Empty,
        BuyButtonTitle = "BUY",
        PriceLabelTitle = "COST",
        ExpirationLabelTitle = "PACKAGE EXPIRATION",
        ExpirationDaysSuffix = "DAYS",
        ExpirationWeeksSuffix = "WEEKS",
        ExpirationMonthsSuffix = "MONTHS",
        ErrorCantPayWithStripeError = "You can't buy this package. Stripe payment is not configured for this package.",
        ErrorPurchaseAsyncFailed = "You can't buy this package. Package is probably misconfigured."
      };

      // HeaderFormat starts with a space, and that space appears in every formatted header before
      // the day, month and two-digit year.
      localization.ClientServicePackagesPage = new Localization.ClientServicePackagesPageLocalization {
        Title = "My purchases",
        BottomTitle = "My purchases",
        HeaderFormat = " dd/MM/yy"
      };

      localization.ClientServicePackagePage = new Localization.ClientServicePackagePageLocalization {
        Title = string.Empty,
        BuyButtonTitle = "REPURCHASE",
        PriceLabelTitle = "COST",
        ExpirationLabelTitle = "PACKAGE EXPIRATION",
        ExpirationDaysSuffix = "DAYS",
        ExpirationWeeksSuffix = "WEEKS",
        ExpirationMonthsSuffix = "MONTHS"
      };

      localization.CommitmentPage = new Localization.CommitmentPageLocalization {
        AcceptButtonText = "I ACCEPT",
        DeclineButtonText = "I DO NOT ACCEPT"
      };

      // Three tutorial entries, each a title and text pair, kept in list order.
      localization.TutorialPage = new Localization.TutorialPageLocalization {
        Pages = new List<Localization.TutorialPagePageLocalization> {
          new Localization.TutorialPagePageLocalization { Title = "BOOK CLASSES", Text = "See the timetable and join a class in one swipe." },
          new Localization.TutorialPagePageLocalization { Title = "TRAIN ONE TO ONE", Text = "Find a trainer and book a free time slot." },
          new Localization.TutorialPagePageLocalization { Title = "WORK OUT ANYWHERE", Text = "Follow your workouts with music and the stopwatch." }
        }
      };

      localization.TrainersPage = new Localization.TrainersPageLocalization {
        Title = "Trainers",
        SearchPlaceholder = "Search trainers"
      };

      // Trainer profile texts; BookingFlowCancelButton labels the cancel action during trainer
      // booking.
      localization.TrainerPage = new Localization.TrainerPageLocalization {
        FeedbackButton = "Message",
        BookButton = "Book",
        QualificationsTitle = "QUALIFICATIONS",
        BiographyTitle = "BIOGRAPHY",
        BookingFlowCancelButton = "TRAINERS"
      };

      localization.FacebookPage = new Localization.FacebookPageLocalization {
        Title = "Facebook"
      };

      localization.TwitterPage = new Localization.TwitterPageLocalization {
        Title = "Twitter"
      };

      // BookButton has a {0} slot. Errors are keyed by the "time_frame" and "client_ids" fields,
      // each with one error type and message.
      localization.BookTimeslotPage = new Localization.BookTimeslotPageLocalization {
        BookButton = "Book {0}",
        BookButtonFindTrainers = "Find Trainers",
        CancelButton = "Cancel",

        SuccessfullBookingAlert = new Localization.AlertLocalization {
          Title = "Booking completed",
          Text = "You have successfully booked an appointment",
          ConfirmButton = "OK"
        },

        FailedBookingAlert = new Localization.AlertLocalization {
          Title = "Booking failed",
          Text = "Unknown error",
          ConfirmButton = "OK"
        },

        Errors = new Localization.ErrorsLocalization {
          {  "time_frame", new Localization.ErrorLocalization { { Member.Base.Api.Models.Serialize.Error.Index.TypeEnum.Invalid, "It appears the time slot is no longer available. Please select another." } } },
          {  "client_ids", new Localization.ErrorLocalization { { Member.Base.Api.Models.Serialize.Error.Index.TypeEnum.NotEnoughCredits, "It appears that you do not have enough credits to make this booking.\n\nPlease purchase a package with a trainer and then return to make a booking." } } }
        }
      };

      localization.LocationsPage = new Localization.LocationsPageLocalization {
        Title = "Locations",
        SearchPlaceholder = "Search locations",
      };

      // Texts for the rating prompt, with three answer buttons.
      localization.RateMe = new Localization.RateMeLocalization {
        Title = "Congratulations!",
        Text = "Great job on completing a booking! Would you like to give us a 5 star rating?",
        YesButton = "Yes",
        LaterButton = "Later",
        NoButton = "No"
      };

      // Assigned after the earlier CommitmentPage object, this one replaces it. Its button texts
      // and the single agreement page in Pages are what the commitment page holds when the method
      // ends.
      localization.CommitmentPage = new Localization.CommitmentPageLocalization {
        AcceptButtonText = "I ACCEPT",
        DeclineButtonText = "I DO NOT ACCEPT",
        Pages = new List<Localization.CommitmentPagePageLocalization> {
          new Localization.CommitmentPagePageLocalization {
            // A verbatim string: its line breaks and blank lines are kept in the text, and the
            // typographic quote marks inside it do not end it. Only the plain double quote on the
            // final line closes it.
            Text =
            @"This End User License Agreement (”Agreement”) is between you and Brasalia Limited (”Brasalia”) and governs your use of sofwared provided by Brasalia and any and all related Content (as defined herein), updates, upgrades, add-ons, patches, and other materials which are not distributed with a separate license (collectively, the “Application”). The Application is licensed to you on the Terms, as defined herein, it is not sold. 

1.  LIMITED LICENSE 
Through your purchase or authorized use of the Application, Brasalia grants to you a personal limited, non-exclusive and non-transferable license to install and use the Application on any mobile phone or tablet that you own or control, for your personal, non-commercial use as set forth herein and as permitted by the Usage Rules set forth in Section 9.b of Apple, Inc’s App Store Terms of Service. 

The license granted to you is subject to your compliance with all Terms of this Agreement. You may not make any commercial use of the Application or any part thereof, and are expressly prohibited from sub-licensing, renting, leasing, transferring or otherwise distributing the Application. 

2.  TERM & TERMINATION 
This Agreement shall commence on the date you install or otherwise use the application and shall end on the earlier of: the date you uninstall the Application or the date on which this Agreement is terminated by Brasalia. 

Your rights under this Agreement will terminate immediately and automatically without any notice from Brasalia if you fail to comply with any Terms of this Agreement. Termination will not limit any of Brasalia’s other rights or remedies at law or in equity. 

Brasalia reserves the right in its sole discretion to terminate your account and restrict your use of all or any part of the Application for any or no reason, without notice, and without liability to you or anyone else. You agree that a breach of this Agreement will cause irreparable injury to Brasalia for which monetary damages would not be an adequate remedy and Brasalia shall be entitled to seek equitable relief in additional to any remedies it may have hereunder or at law. 

3.  USE OF THE APPLICATION 
The Application allows you to access and view a variety of content, included but not limited to educational videos and education documents (collectively, “Content”). You understand and agree that Brasalia remain all, ownership rights in the Application including all Content. 

You may not use, access or allow others to use or access the Content in any manner not permitted under the Terms. You may be held liable for any unauthorised copying or disclosure of any part of the Content, or any use of the application or Content beyond the Terms. 

You may not post, share or otherwise make available the Application or any part thereof, or a copy of the Application or any part thereof, where on a network or otherwise, where it can be used or copied by multiple users; copy, translate, modify, adapt, reproduce, edit, alter or make derivative works of the Application, or any part of the Application; redistribute, sublicense, rent, publish, sell, assign, lease, market, transfer, transmit, or otherwise make the Application, or any part of the Application, available to third parties; reverse engineer, decompile or otherwise attempt to extract the source code of the Application, unless expressly permitted or required by applicable law; delete, remove, obscure, modify, or in any manner alter any warnings, notices (including any copyright or other proprietary right notice or any safety instructions), trademarks, logos, or link(s) that appear in the Application or any part of the Application; and/or publish, publicly perform, or publicly display the Application or any part of the Application. 

The Application may contain links to websites operated by other companies. Brasalia does not endorse or monitor these linked websites, which have separate terms of use and privacy policies. Brasalia is not responsible for the content or policies of linked websites and you access such websites at your own risk. 

This Application contains services and features that are available to certain mobile devices. Your carrier’s normal rates and fees apply. If Brasalia charges for a mobile service, you will first be notified and asked to accept any charges. Not all mobile services will work with all carriers and devices. By using the Brasalia Application, you agree that Brasalia may communicate with you by electronic means to your mobile device and that certain information about your use of these service may be shared with us. 

You may not use or otherwise export or re-export the Application except as authorised by English law and the laws of the jurisdiction in which the application is obtained. In particular but with limitation, the Application may not be exported or re-exported (a) into any U.S. embargoed countries or (b) to anyone on the U.S Treasury Department’s list of Specially Designated Nationals or the U.S. Department of Commerce Denied Person’s List or Entity List. By using the Application, you represent and warrant that you are not located in any such country or on any such list. You also agree that you will not use these products for any purpose prohibited by United State law or English law, including, without limitation the development, design, manufacture or production of nuclear, missiles, or chemical or biological weapons. 

4.  CONSENT TO USE OF DATA 
In addition to your agreement to the Terms, including to the provisions of the Brasalia Privacy Policy and Terms of Use, you expressly agree to the following: 

To facilitate product support and other services to you and others, you agree that Brasalia may collect, use, store and transmit non-personally identifiable information that identifies your mobile device, operating system, application software, and peripheral hardware. In addition, Brasalia may collect and store non-personally identifiable usage information and statistics. Brasalia may use this information in the aggregated, in a form which does not personally identify you, to improve its products and services and otherwise, and may share anonymous aggregate data with its partners and customers. 

Depending on the settings you choose, certain of your data and/or personal information may be shared with Brasalia. All data is collected, used, stored and transmitted in accordance with Brasalia’s Privacy Policy. 

5.  DISCLAIMER OF WARRANTIES 
TO THE FULLEST EXTENT PERMISSIBLE UNDER APPLICATION LAW, THE APPLICATION IS PROVIDES “AS IS” WITH ALL FAULTS, WITHOUT WARRANTY OF ANY KIND, AND WITHOUT PERFORMANCE ASSURANCES OR GUARANTEES OF ANY KIND. YOU USE IS AT YOUR SOLE RISK. 

BRASALIA DOES NOT MAKE, AND HERBY DISCLAIMS, ANY AND ALL EXPRESS, IMPLIED OR STATUTORY WARRANTIES, INCLUDING IMPLIED WARRANTIES OR UNINTERRUPTED USE, MERCHANTABILITY, SATISFACTORY QUALITY, FITNESS OR PARTICULAR PURPOSE, NONINFRINGEMENT, AND WARRANTIES (IF ANY) ARISING FROM A COURSE OF DEALING, USAGE, OR TRADE PRACTICE. 

BRASALIA DEOS NOT WARRANT AGAINST INTERFERENCE WITH YOUR ENJOYMENT OF THE APPLICATION; THAT THE APPLICATION WILL MEET YOUR REQUIREMENTS; THAT USE OF THE APPLICATION WILL BRING ABOUT YOUR DESIRED OR ANY PARTICULAR HEALTH AND/OR FITNESS AND OR EDUCATIONAL RESULTS; THAT OPERATION OF THE APPLICATION WILL BE UNINTERRUPTED OR ERRO-FREE; THAT THE APPLICATION WILL INTEROPERATE OR BE COMPATIBLE WITH ANY OTHER APPLICATION; OR THAT ERRORS IN THE APPLICATION WILL BE CORRECTED. NO ORAL OR WRITTEN ADVICE PROVIDED BY BRASALIA OR ANY AUTHORISED REPRESENTATIVE SHALL CREATE A WARRANTY. 

SOME JURISDICTIONS DO NOT ALLOW THE EXCLUSION OF OR LIMITATIONS ON IMPLIED WARRANTIES OR CONSUMER GUARANTEES OR THE LIMITATIONS ON THE APPLICABLE STATUTORY RIGHTS OF THE CONSUMER, SO SOME OR ALL OF THE ABOVE EXCLUSIONS AND LIMITATIONS MAY NOT APPLY TO YOU. 

6.  LIMITATION OF LIABILITY 
TO THE FULLEST EXTENT PERMISSIBLE BY APPLICABLE LAW, IN NO EVENT SHALL BRASALIA BE LIABLE TO YOU FOR ANY PERSONAL INJURY, PROPERTY DAMAGE, LOST PROFITSM COSTS OF SUBSTITUTE GOODS OR SERVICESM LOSS OF DATA, LOSS OF GOODWILL, COMPUTER FAILURE OR MALFUNCTION OR ANY OTHER FORM OF DIRECT OR INDIRECTM SPECIAL, INCIDENTAL, CONSEQUENTIAL, OR PUITIVE DAMAGES FROM ANY CUASE OF ACTION ARISING OUT OF OR RELATED TO THIS AGREEMENT OR THE APPLICATION, WHETHER ARISING IN TORT (INCLUDING NEGLIGENCE), CONTRACT, STRICT LIABILITY OR OTHERWISE, WHETHER OR NOT BRASALIA HAS BEEN ADVISED OF THE POSSIBILITY OF SUCH DAMAGE. 

SOME JURISDICTIONS DO NOT ALLOW A LIMITED OF LIABILITY FOR DEATH, PERSONAL INJURY, FRAUDULENT MISREPRESENTATIONS, CERTAIN INTENTIONAL OR NEGLIGENT ACTS, VIOLATION OF SPOECIFIC STATUES, OR THE LIMITEATION OF INCIDENTAL OR CONSEQUENTIAL DAMAGES, SO SOME OR ALL OF THE ABOVE LIMITATIONS OF LIABILITY MAY NOT APPLY TO YOU. 

In no event shall Brasalia’s total liability to you for all damages (expect as required by applicable law) exceed the amount actually paid by you for the Application. 

7.  INDEMINFICATION 
You agree to defend, indemnify and hold harmless Brasalia and its affiliates, agents, employees, owners, contractors and attorneys from and against liabilities, losses, damage, judgments, fines, penalties, costs and expenses (including reasonable attorney’s fee and court costs), arising out of or resulting from any claim, demand, action or proceeding brought against Brasalia arising out of or based upon (a) any breach by you of your representations, warranties and/or obligations in this Agreement; or (b) any infringement, misappropriation or violation of a third party’s intellectual property rights resulting from your misuse of the Application. 

8.  SEVERABILITY/SURVIVAL 
In any provision (or part thereof) of this Agreement is held invalid or found to be illegal or unenforceable under applicable law, the remainder of the provision shall be amended to achieve as closely as possible the effect of the original term and all other provisions of this Agreement shall continue in full force and effect. 

Sections 3, 4, 6, 7, 8, 9, 10, 11of this Agreement shall survive termination or expiration of this Agreement for any reason. 

9.  Governing Law/Venue 
This Agreement shall be governed and interpreted in accordance with English law (without regard to its provisions regarding conflicts of law). In the event of a dispute arising out of or in any way relating to this Agreement, jurisdiction and venue shall lie in the English courts and only in such couts. You heeby irrevocably waive any objections or defenses based on lack of jurisdiction (personal or subject matter), inconvenience of the forum and the like. 

10. Apple, Inc’s Limited Liability 
The terms of this Agreement are between you and Brasalia, and not with Apple Inc. Apple, Inc, will NOT be responsible for any claims, losses, liabilities, damages, costs or expenses attributable to any failure to confirm to any warranty disclaimed hereunder. In the event of any failure of the Application to confirm to any applicable warranty, you may notify Apple, Inc., and Apple, Inc, will refund the purchase price for the Application to you. Apple, Inc. will not be responsible for (a) any product warranties, whether express or implied by law (to the extent any exist and are not effectively disclaimed); (b) aby claim of you and any third party relating to the application or your possession and/or use of the Application, including without limitation (i) product liability claims, (ii) any claim that the Application fails to confirm to any applicable legal or regulatory requirement, and (iii) claims arising under consumer protection or similar legislation’ and (c) any third party claim that the Application or your possession and use of the Application infringes that third party’s intellectual property rights, as well as the investigation, defense, settlement, and discharge of any such intellectual property infringement claim. Other agreements or terms may govern your use of the iTunes Store or your acquisition or installation of mobile device applications. It is also understood and agreed that Apple, Inc. and Brasalia have no obligation whatever to furnish any maintenance or support services in relation to the Application. You agree that Apple, Inc. and its subsidiaries are third party beneficiaries hereunder, and that any of them shall have the right to enforce these Terms as a third party beneficiary. You represent and warrant that you are not located in a country that is subject to a U.S. government embargo, or that has been designated by the U.S. government as a terrorist supporting country, and that you are not listed on any U.S. government list of prohibited or restricted parties. 

11. International Users 
This Application is operated in whole or in part, from the United Kingdom. By using this Application, regardless of where you live in the world, you consent to have your personal data transferred to and processed in the United Kingdom or Eurozone, and allow Brasalia to use and collect your personal information in accordance with the DRAVAFEN Privacy Policy. 

12. Entire Agreement/Waiver 
This Agreement constitutes the entire Agreement between you and Brasalia with respect to the Application and supersedes any prior or contemporaneous understandings regarding such subject mater. No amendment to or modification of this agreement will be binding unless made in writing and signed by Brasalia. No failure to exercise, and no delay in exercising, on the part of Brasalia, any right or any power hereunder will preclude further exercise of that or any other right hereunder. Except as otherwise explicitly set forth herein, in the event of a conflict between this Agreement and any applicable purchase or other terms, the Terms of this Agreement shall govern. Any waiver of any provision of this Agreement shall only be effective if made by Brasalia in writing. Any waiver of any provision herein shall not be deemed a waiver of any other provision. 

If you have any questions about these Terms, please contact us at: support@app-vendor.example. 

 "
          }
        }
      };
    }
  }
}
