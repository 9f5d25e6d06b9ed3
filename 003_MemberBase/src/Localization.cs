/*
 * Holds the user-facing text for the member app's pages as one object graph. Each nested class
 * groups the strings of one page, dialog or submenu, and the outer class exposes one settable
 * property per page. Nothing here is initialized, so every page property and every string starts
 * as null until something assigns it. Pages such as ServicePage read these values directly when
 * they build controls and format labels. AlertLocalization only appears inside other page classes,
 * and ErrorsLocalization gives a two-level lookup of error text: first by a string key, then by an
 * Index.TypeEnum value.
 */
using App.Platform.Api;
using App.Platform.Ioc.SimpleAdvancedInjector;
using Member.Base.Api.Models.Serialize.Error;
using System;
using System.Collections.Generic;

namespace Member.Base
{
    /// <summary>
    /// Singleton = true on the Provides attribute asks the injector for one shared instance of the
    /// Localization type, so strings assigned on it are read by every page that takes it from the
    /// injector.
    /// </summary>
    [Provides(typeof(Localization), Singleton = true)]
    public class Localization
    {
        /// <summary>
        /// Inner level of the error lookup, mapping each Index.TypeEnum value to its message. The
        /// indexer throws KeyNotFoundException for a value with no entry, so a reader that cannot
        /// count on full coverage needs TryGetValue.
        /// </summary>
        public class ErrorLocalization : Dictionary<Index.TypeEnum, string> { }
        /// <summary>
        /// Outer level of the error lookup: a string key selects an ErrorLocalization, whose enum
        /// key then selects the text, as in Errors[key][type]. Keys use the default case-sensitive
        /// ordinal string comparison, so "Email" and "email" are separate entries.
        /// </summary>
        public class ErrorsLocalization : Dictionary<string, ErrorLocalization> { }

        #region MenuPage
        public class MenuPageLocalization
        {
            /// <summary>
            /// This is a composite format string, so its placeholders must stay within the
            /// arguments its caller passes. string.Format throws FormatException for an index
            /// beyond them and ArgumentNullException if the format itself is null.
            /// </summary>
            public string VersionLabelFormat;
            public string SettingsButton;
            public string LogoutButton;
        }
        /// <summary>
        /// Null until assigned, like every page property on this class. A reader that dereferences
        /// it before it is set throws NullReferenceException.
        /// </summary>
        public MenuPageLocalization MenuPage { get; set; }
        #endregion

        #region WorkoutsPage
        public class WorkoutsPageLocalization
        {
            public string Title;
            public string SearchPlaceholder;
            public string SearchDescription;
        }
        public WorkoutsPageLocalization WorkoutsPage { get; set; }
        #endregion

        #region WorkoutPage
        /// <summary>
        /// This class uses auto-properties where its neighbours use public fields. Both are public
        /// and settable, but code that looks only at properties, or only at fields, of these
        /// classes sees different members from page to page.
        /// </summary>
        public class WorkoutPageLocalization
        {
            public string Title { get; set; }
            public string StartButton { get; set; }
            public string PauseButton { get; set; }
            public string StopButton { get; set; }
            public string ResumeButton { get; set; }
            public string PrevExerciseButton { get; set; }
            public string NextExerciseButton { get; set; }
            public string MusicPickerTitle { get; set; }
            public string MusicPickerDone { get; set; }
        }
        public WorkoutPageLocalization WorkoutPage { get; set; }
        #endregion

        #region PreviewExercisesPage
        public class PreviewExercisesPageLocalization
        {
            public string Title;
        }
        public PreviewExercisesPageLocalization PreviewExercisesPage { get; set; }
        #endregion

        #region WorkoutLandingPage
        public class WorkoutLandingPageLocalization
        {
            public string Title { get; set; }
            public string StartButton { get; set; }
            public string BuyButton { get; set; }
        }
        public WorkoutLandingPageLocalization WorkoutLandingPage { get; set; }
        #endregion
        
        #region AlertLocalization
        /// <summary>
        /// Shared shape for an alert's title, body and confirm label. It has no page property of
        /// its own and is reached only through members such as LoginPage.InvalidLoginAlert or
        /// BookTimeslotPage.FailedBookingAlert, so each of those must be assigned separately.
        /// </summary>
        public class AlertLocalization
        {
            public String Title;
            public String Text;
            public String ConfirmButton;
        }
        #endregion
        #region GettingStartedPage
        public class GettingStartedPageLocalization
        {
            public string GettingStartedButtonText { get; set; }
            public string JoinButtonText { get; set; }
        }

        public GettingStartedPageLocalization GettingStartedPage { get; set; }
        #endregion
        #region LoginPage
        public class LoginPageLocalization
        {
            public string UsernamePlaceholder;
            public string PasswordPlaceholder;
            public string LoginButtonText;
            public string ForgotPasswordButtonText;
            public string JoinButtonText;
            /// <summary>
            /// Each alert slot is a separate AlertLocalization object. It is null until assigned,
            /// independently of the string fields beside it.
            /// </summary>
            public AlertLocalization OutdatedVersionAlert;
            public AlertLocalization InvalidLoginAlert;
            public AlertLocalization SuccessfullPasswordResetAlert;
            public AlertLocalization FailedForPasswordResetAlert;
            public AlertLocalization NoEmailForPasswordResetAlert;
        }

        public LoginPageLocalization LoginPage { get; set; }
        #endregion
        #region JoinPage
        public class JoinPageLocalization
        {
            public string FirstnamePlaceholder { get; set; }
            public string SurnamePlaceholder { get; set; }
            public string EmailPlaceholder { get; set; }
            public string JoinButtonText { get; set; }
            public string SignInButtonText { get; set; }
            /// <summary>
            /// Unlike the login alerts, this is a property rather than a field, holding the single
            /// alert text for a failed join.
            /// </summary>
            public AlertLocalization FailureAlert { get; set; }
        }

        public JoinPageLocalization JoinPage { get; set; }
        #endregion
        #region AnnouncementsPage
        public class AnnouncementsPageLocalization
        {
            public string Title;
            public string SearchPlaceholder;
            public string SearchDescription;
        }
        public AnnouncementsPageLocalization AnnouncementsPage { get; set; }
        #endregion
        #region AnnouncementCategoriesPage
        public class AnnouncementCategoriesPageLocalization
        {
            public string Title;
            public string SearchPlaceholder;
        }
        public AnnouncementCategoriesPageLocalization AnnouncementCategoriesPage { get; set; }
        #endregion
        #region ActivityCategoriesPage
        public class ActivityCategoriesPageLocalization
        {
            public string Title;
            public string SearchPlaceholder;
            public string SearchDescription;
        }
        public ActivityCategoriesPageLocalization ActivityCategoriesPage { get; set; }
        #endregion
        #region AnnouncementCategoryPage
        public class AnnouncementCategoryPageLocalization
        {
            public string Title;
        }
        public AnnouncementCategoryPageLocalization AnnouncementCategoryPage { get; set; }
        #endregion
        #region TrainerActivitiesPage
        public class TrainerActivitiesPageLocalization
        {
            public string Title;
            public string PersonalTitle;
            public string SearchPlaceholder;
        }
        public TrainerActivitiesPageLocalization TrainerActivitiesPage { get; set; }
        #endregion
        #region ServicesPage
        public class ServicesPageLocalization
        {
            public string Title;
            public string SearchPlaceholder;
            public string SearchDescription;
        }
        public ServicesPageLocalization ServicesPage { get; set; }
        #endregion
        #region ServicePage
        public class ServicePageLocalization
        {
            public string Title;
            public string BookButtonText;
            /// <summary>
            /// ServicePage passes this to string.Format with two arguments: Model.DurationInHours
            /// as {0} and Model.DurationInMinutes as {1}. For example, "{0} h {1} min" with 1 and
            /// 30 gives "1 h 30 min". A placeholder above {1} makes string.Format throw
            /// FormatException.
            /// </summary>
            public string DurationLabelFormat;
            /// <summary>
            /// ServicePage formats this with Model.GroupSize as the only argument, {0}, so "Group
            /// of {0}" with 8 reads "Group of 8". Any higher index throws FormatException.
            /// </summary>
            public string GroupSizeLabelFormat;
        }
        public ServicePageLocalization ServicePage { get; set; }
        #endregion
        #region OccurrencePage
        /// <summary>
        /// This class repeats the Title, BookButtonText, DurationLabelFormat and
        /// GroupSizeLabelFormat names of ServicePageLocalization, but it is a separate object. Text
        /// set on one is not shared with the other.
        /// </summary>
        public class OccurrencePageLocalization
        {
            public string Title;
            public string BookButtonText;
            public string TimeLabelFormat;
            public string DurationLabelFormat;
            public string GroupSizeLabelFormat;
        }
        public OccurrencePageLocalization OccurrencePage { get; set; }
        #endregion
        #region HomePage
        public class HomePageLocalization
        {
            public string Title;
            public string BookClass;
            public string BookPT;
        }
        public HomePageLocalization HomePage { get; set; }
        #endregion
        #region SchedulePage
        public class SchedulePageLocalization
        {
            /// <summary>
            /// Nested text holder for the linked-clients submenu. It is reached only through
            /// SchedulePage.LinkedClientsSubmenu, which is null until assigned even when the outer
            /// SchedulePage exists.
            /// </summary>
            public class LinkedClientsSubmenuLocalization
            {
                public string Title;
                public string Close;
            }

            public string MyScheduleTitle;
            public string ClubScheduleTitle;
            public string TodayButtonText;
            public string WeekOfText;
            public string HeaderFormat;
            public string NoOccurrencesText;
            public LinkedClientsSubmenuLocalization LinkedClientsSubmenu;
            public string LateCancelWarning;
        }
        public SchedulePageLocalization SchedulePage { get; set; }
        #endregion
        #region FeedbackPageLocalization
        public class FeedbackPageLocalization
        {
            /// <summary>
            /// Labels for the attachment menu, with separate entries for picking and taking both
            /// images and videos plus Cancel and Remove. It is reached only through
            /// FeedbackPage.BottomMenu.
            /// </summary>
            public class BottomMenuLocalization
            {
                public string PickImage;
                public string TakeImage;
                public string PickVideo;
                public string TakeVideo;
                public string Cancel;
                public string Remove;
            }
            public string Title;
            public string PersonalTitle;
            public string SendButtonText;
            public string TextAreaPlaceholder;
            /// <summary>
            /// The None, Image and Video entries come in matching pairs: one button text and one
            /// description per attachment kind.
            /// </summary>
            public string NoneAttachButtonText;
            public string ImageAttachButtonText;
            public string VideoAttachButtonText;
            public string NoneAttachmentDescriptionText;
            public string ImageAttachmentDescriptionText;
            public string VideoAttachmentDescriptionText;
            public BottomMenuLocalization BottomMenu;
        }
        public FeedbackPageLocalization FeedbackPage { get; set; }
        #endregion
        #region SettingsPageLocalization
        public class SettingsPageLocalization
        {
            public string Title;
            public string LogOut;
            public string Profile;
            public string ChangePassword;
        }
        public SettingsPageLocalization SettingsPage { get; set; }
        #endregion
        #region SettingsProfilePageLocalization
        public class SettingsProfilePageLocalization
        {
            public string Title;
            public string TitleLabel;
            public string SexLabel;
            public string DateOfBirthLabel;
            public string MobileNumberLabel;
            public string PhoneNumberLabel;
            public string WorkNumberLabel;
            public string Address1Label;
            public string Address2Label;
            public string Address3Label;
            public string TownLabel;
            public string PostcodeLabel;
            public string CountryLabel;
            public string NamePlaceholder;
            public string TitlePlaceholder;
            public string MobileNumberPlaceholder;
            public string PhoneNumberPlaceholder;
            public string WorkNumberPlaceholder;
            public string Address1Placeholder;
            public string Address2Placeholder;
            public string Address3Placeholder;
            public string TownPlaceholder;
            public string PostcodePlaceholder;
            public string SaveButtonText;
            /// <summary>
            /// Error lookup for the profile form, read as Errors[key][type]. This field is null
            /// until assigned, and an assigned but empty dictionary throws KeyNotFoundException on
            /// any indexer lookup.
            /// </summary>
            public ErrorsLocalization Errors;
        }
        public SettingsProfilePageLocalization SettingsProfilePage { get; set; }
        #endregion
        #region SettingsChangePasswordPageLocalization
        public class SettingsChangePasswordPageLocalization
        {
            public string Title;
            public string CurrentPasswordLabel;
            public string CurrentPasswordPlaceholder;
            public string NewPasswordLabel;
            public string NewPasswordPlaceholder;
            public string ConfirmNewPasswordLabel;
            public string ConfirmNewPasswordPlaceholder;
            public string SaveButtonText;
            /// <summary>
            /// Separate error dictionary for the password form, so entries set on
            /// SettingsProfilePage.Errors do not apply here.
            /// </summary>
            public ErrorsLocalization Errors;
        }
        public SettingsChangePasswordPageLocalization SettingsChangePasswordPage { get; set; }
        #endregion
        #region CreditCardPageLocalization
        public class CreditCardPageLocalization
        {
            public string Title;
            public string Description;
            public string BuyButtonText;
            public string CheckoutSuccessfullAlertTitle;
            public string CheckoutSuccessfullAlertText;
            /// <summary>
            /// These checkout errors are plain strings, one per failure case, rather than an
            /// ErrorsLocalization lookup.
            /// </summary>
            public string ErrorFailedToCreateStripeToken;
            public string ErrorDuringServicePackageCheckout;
        }
        public CreditCardPageLocalization CreditCardPage { get; set; }
        #endregion
        #region ServicePackagesPageLocalization
        public class ServicePackagesPageLocalization
        {
            public string Title;
            public string PersonalTitle;
            public string BottomTitle;
            public string SearchPlaceholder;
        }
        public ServicePackagesPageLocalization ServicePackagesPage { get; set; }
        #endregion
        #region ServicePackagePageLocalization
        public class ServicePackagePageLocalization
        {
            public string Title;
            public string BuyButtonTitle;
            public string PriceLabelTitle;
            public string ExpirationLabelTitle;
            /// <summary>
            /// There are three suffixes, one per expiration unit, so the reader picks days, weeks
            /// or months and each needs its own text.
            /// </summary>
            public string ExpirationDaysSuffix;
            public string ExpirationWeeksSuffix;
            public string ExpirationMonthsSuffix;
            public string ErrorCantPayWithStripeError;
            public string ErrorPurchaseAsyncFailed;
        }
        public ServicePackagePageLocalization ServicePackagePage { get; set; }
        #endregion
        #region ClientServicePackagePageLocalization
        public class ClientServicePackagePageLocalization
        {
            public string Title;
            public string BuyButtonTitle;
            public string PriceLabelTitle;
            public string ExpirationLabelTitle;
            /// <summary>
            /// Same suffix set as ServicePagePageLocalization, held separately for the client
            /// package page.
            /// </summary>
            public string ExpirationDaysSuffix;
            public string ExpirationWeeksSuffix;
            public string ExpirationMonthsSuffix;
        }
        public ClientServicePackagePageLocalization ClientServicePackagePage { get; set; }
        #endregion
        #region ClientServicePackagesPageLocalization
        public class ClientServicePackagesPageLocalization
        {
            public string Title;
            public string BottomTitle;
            public string HeaderFormat;
        }
        public ClientServicePackagesPageLocalization ClientServicePackagesPage { get; set; }
        #endregion
        #region TutorialPageLocalization
        /// <summary>
        /// One entry per tutorial page, each holding a Title and a Text.
        /// </summary>
        public class TutorialPagePageLocalization
        {
            public string Title { get; set; }
            public string Text { get; set; }
        }
        public class TutorialPageLocalization
        {
            /// <summary>
            /// The List keeps its entries in insertion order. A null list and an empty list both
            /// hold no pages, but only the null one throws when enumerated.
            /// </summary>
            public List<TutorialPagePageLocalization> Pages { get; set; }
        }

        public TutorialPageLocalization TutorialPage { get; set; }
        #endregion
        #region CommitmentPageLocalization
        public class CommitmentPagePageLocalization
        {
            public string Text { get; set; }
        }
        public class CommitmentPageLocalization
        {
            /// <summary>
            /// Each entry carries only Text, and the accept and decline labels sit once on the
            /// outer class rather than per page.
            /// </summary>
            public List<CommitmentPagePageLocalization> Pages { get; set; }
            public string AcceptButtonText { get; set; }
            public string DeclineButtonText { get; set; }
        }

        public CommitmentPageLocalization CommitmentPage { get; set; }
        #endregion
        #region TrainersPage
        public class TrainersPageLocalization
        {
            public string Title { get; set; }
            public string SearchPlaceholder { get; set; }
        }

        public TrainersPageLocalization TrainersPage { get; set; }
        /// <summary>
        /// Shares the TrainersPage region but is a separate class with its own property, so list
        /// text and detail-page text are assigned independently.
        /// </summary>
        public class TrainerPageLocalization
        {
            public string FeedbackButton { get; set; }
            public string BookButton { get; set; }
            public string QualificationsTitle { get; set; }
            public string BiographyTitle { get; set; }
            public string BookingFlowCancelButton { get; set; }
        }

        public TrainerPageLocalization TrainerPage { get; set; }
        #endregion
        #region FacebookPage
        public class FacebookPageLocalization
        {
            public string Title { get; set; }
        }

        public FacebookPageLocalization FacebookPage { get; set; }
        #endregion
        #region TwitterPage
        public class TwitterPageLocalization
        {
            public string Title { get; set; }
        }

        public TwitterPageLocalization TwitterPage { get; set; }
        #endregion
        #region BookTimeslotPage
        public class BookTimeslotPageLocalization
        {
            public string BookButton { get; set; }
            public string BookButtonFindTrainers { get; set; }
            public string CancelButton { get; set; }
            public AlertLocalization SuccessfullBookingAlert { get; set; }
            public AlertLocalization FailedBookingAlert { get; set; }
            /// <summary>
            /// Unlike the settings pages, this error lookup is a property, and it sits beside two
            /// alerts that are also properties.
            /// </summary>
            public ErrorsLocalization Errors { get; set; }
        }

        public BookTimeslotPageLocalization BookTimeslotPage { get; set; }
        #endregion
        #region LocationsPage
        public class LocationsPageLocalization
        {
            public string Title { get; set; }
            public string SearchPlaceholder { get; set; }
        }

        public LocationsPageLocalization LocationsPage { get; set; }
        #endregion
        #region RateMe
        public class RateMeLocalization
        {
            public string Title { get; set; }
            public string Text { get; set; }
            public string YesButton { get; set; }
            public string LaterButton { get; set; }
            public string NoButton { get; set; }
        }

        public RateMeLocalization RateMe { get; set; }
        #endregion
        #region StopwatchPage
        public class StopwatchPageLocalization
        {
            public string Title { get; set; }
            public string Description { get; set; }
        }

        public StopwatchPageLocalization StopwatchPage { get; set; }
        #endregion
        #region StopwatchSettingsPage
        public class StopwatchSettingsPageLocalization
        {
            public string Title { get; set; }
            public string Description { get; set; }
            public string Caption { get; set; }
        }

        public StopwatchSettingsPageLocalization StopwatchSettingsPage { get; set; }
        #endregion
    }
}
