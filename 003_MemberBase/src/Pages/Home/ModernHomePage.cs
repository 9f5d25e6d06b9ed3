/*
 * Builds a member home screen: a 16:9 cover photo across the top, a round profile photo centred on
 * the cover's bottom edge, two configurable round buttons, a welcome line, an occurrence view and
 * social links below, plus a barcode toolbar button that opens a member PIN page modally.
 * LoadPageAsync fetches the user's profile into Model and resolves the app settings. OnPageLoaded
 * then binds both photos to Model and may rewire the round buttons from those settings, so it
 * needs LoadPageAsync to have run first. Picking a new photo calls Save, which sends the whole
 * Model back through ProfileController.UpdateAsync.
 */
namespace Member.Base.Pages.Home
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Api;
    using Api.Controllers.Users;
    using Api.Models.Profile.Update;
    using Api.Models.Serialize;
    using Api.Models.Serialize.MobileApplicationButton;
    using Api.Models.Serialize.MobileApplicationSection;
    using Api.Models.Serialize.Profile;
    using App.Platform.Commands;
    using App.Platform.Forms.Controls;
    using Base.Commands;
    using Base.Views;
    using Pages.Commitment;
    using Pages.ServicePackage;
    using Pages.Schedule;
    using Pages.Services;
    using Pages.Social;
    using Pages.Trainers;
    using Xamarin.Forms;
    using XLabs.Ioc;
    using HomePageOccurrenceView = Member.Base.Views.HomePageOccurrenceView;
    using Session = Member.Base.Api.Session;
    using Settings = Member.Base.Api.Models.MobileApplications.Settings;

    public class ModernHomePage : HomePage
    {
        /// <summary>
        /// Profile form of the current user; null until LoadPageAsync assigns it, then shared as
        /// the binding context of both photo controls and as the payload of Save.
        /// </summary>
        public Form Model { get; set; }

        /// <summary>
        /// Resolved in LoadPageAsync; its Buttons list is read by OnPageLoaded to configure the
        /// round buttons.
        /// </summary>
        public Settings.Response ApplicationSettings { get; set; }

        public PickImageControl<Image> CoverImage { get; set; }

        public PickImageControl<CircleImage> ProfileImage { get; set; }

        public StackLayout ProfileImageBorder { get; set; }

        public RobLabeledRoundButton LeftRoundButton { get; set; }

        public RobLabeledRoundButton RightRoundButton { get; set; }

        public Label WelcomeLabel { get; set; }

        public Image FacebookButton { get; set; }

        public Image TwitterButton { get; set; }

        protected override void SetupControls()
        {
            base.SetupControls();

            // Each lambda takes a value x and returns a constraint of the parent's width or height
            // less x and a further 5 units. Any change to the picked image saves the profile at
            // once.
            CoverImage = new PickImageControl<Image>(
                this,
                x => Constraint.RelativeToParent(parent => parent.Width - x - 5.0),
                x => Constraint.RelativeToParent(parent => parent.Height - x - 5.0))
                {
                    Placeholder = "Images/MemberCoverImagePlaceholder.png",
                    ImageChanged = this.Save
                };
            // Binds the attachment to CoverPhoto on whatever Form is the binding context, which
            // OnPageLoaded sets to Model.
            CoverImage.SetBinding(PickImageControl<Image>.AttachmentProperty, (Form m) => m.CoverPhoto);

            // Here the constraints give half of (width - x) horizontally and height - x
            // vertically, so an item of size x sits centred at the bottom of the parent.
            ProfileImage = new PickImageControl<CircleImage>(
                this,
                x => Constraint.RelativeToParent(parent => 0.5 * (parent.Width - x)),
                x => Constraint.RelativeToParent(parent => parent.Height - x))
                {
                    Placeholder = "Images/MemberProfileImagePlaceholder.png",
                    ImageChanged = this.Save
                };
            ProfileImage.SetBinding(PickImageControl<CircleImage>.AttachmentProperty, (Form m) => m.Image);

            ProfileImageBorder = new StackLayout { ClassId = "ProfileImageBorder" };

            // Default command opens the club schedule; OnPageLoaded replaces both label texts and
            // the command if the settings hold a LeftButton entry.
            LeftRoundButton = new RobLabeledRoundButton("GF", this.Localization.HomePage.BookClass)
            {
                ClassId = "Left",
                Command = new PushNavigationCommand<ClubSchedulePage>(this.Navigation),
            };

            // Defaults to the trainers page, likewise replaceable from a RightButton entry in the
            // settings.
            RightRoundButton = new RobLabeledRoundButton("PT", this.Localization.HomePage.BookPT)
            {
                ClassId = "Right",
                Command = new PushNavigationCommand<TrainersPage>(this.Navigation),
            };

            // Reads the session's current user once, so the text is fixed at setup and does not
            // follow later changes to the user's name.
            WelcomeLabel = new Label { ClassId = "Welcome", Text = "Welcome\n" + Resolver.Resolve<Session>().CurrentUser.Name };

            // OccurrenceView is not declared in this class; it is inherited and placed under the
            // welcome label in SetupLayout.
            OccurrenceView = new HomePageOccurrenceView(this);

            FacebookButton = new Image
                {
                    Source = "Images/FacebookHomeButton.png"
                };

            // Tapping the image pushes the Facebook page; the Twitter image below is wired the
            // same way.
            FacebookButton.GestureRecognizers.Add(
                new TapGestureRecognizer
                    {
                        Command = new PushNavigationCommand<FacebookPage>(this.Navigation),
                    });

            TwitterButton = new Image
            {
                Source = "Images/TwitterHomeButton.png"
            };

            TwitterButton.GestureRecognizers.Add(
                new TapGestureRecognizer
                {
                    Command = new PushNavigationCommand<TwitterPage>(this.Navigation),
                });
        }

        protected override void SetupLayout()
        {
            base.SetupLayout();

            // The border box extends this many layout units beyond the profile photo on every
            // side.
            int borderWidth = 4;

            // Positions are in terms of the page width W. The cover is W wide and 9W/16 high. The
            // profile photo is a W/3 square at x = W/3, so it is centred horizontally, and its top
            // is 9W/16 - W/6, so its centre lies on the cover's bottom edge. For W = 320 the cover
            // is 320 x 180 and the photo is about 106.7 square at (106.7, 126.7). The border is
            // that square grown by borderWidth on each side: 114.7 square at (102.7, 122.7).
            this.Content = new RelativeLayout
            {
                Children =
                {
                    {
                        CoverImage,
                        Constraint.RelativeToParent(parent => 0d),
                        Constraint.RelativeToParent(parent => 0d),
                        Constraint.RelativeToParent(parent => parent.Width),
                        Constraint.RelativeToParent(parent => parent.Width * 9 / 16)
                    },
                    {
                        ProfileImageBorder,
                        Constraint.RelativeToParent(parent => (parent.Width / 3) - borderWidth),
                        Constraint.RelativeToParent(parent => (parent.Width * 9 / 16) - (parent.Width / 6) - borderWidth),
                        Constraint.RelativeToParent(parent => (parent.Width / 3) + (2 * borderWidth)),
                        Constraint.RelativeToParent(parent => (parent.Width / 3) + (2 * borderWidth))
                    },
                    {
                        ProfileImage,
                        Constraint.RelativeToParent(parent => parent.Width / 3),
                        Constraint.RelativeToParent(parent => (parent.Width * 9 / 16) - (parent.Width / 6)),
                        Constraint.RelativeToParent(parent => parent.Width / 3),
                        Constraint.RelativeToParent(parent => parent.Width / 3)
                    },
                    {
                        new StackLayout
                        {
                            // Bottom panel filling the area from y = 9W/16 to the page bottom. The
                            // round buttons stay fixed there, while the welcome text, occurrences
                            // and social links scroll inside the ScrollView.
                            Children =
                            {
                                new StackLayout
                                {
                                    ClassId = "RobButtons",
                                    Children =
                                        {
                                            LeftRoundButton,
                                            RightRoundButton
                                        }
                                },
                                new ScrollView
                                {
                                    VerticalOptions = LayoutOptions.FillAndExpand,
                                    Content = new StackLayout
                                    {
                                        Children =
                                        {
                                            WelcomeLabel,
                                            OccurrenceView,
                                            new StackLayout
                                            {
                                                ClassId = "Social",
                                                Children =
                                                    {
                                                        new StackLayout
                                                            {
                                                                Children =
                                                                    {
                                                                        FacebookButton,
                                                                        TwitterButton
                                                                    }
                                                            }
                                                    }
                                            }
                                        }
                                    }
                                }
                            }
                        },
                        Constraint.RelativeToParent(parent => 0),
                        Constraint.RelativeToParent(parent => parent.Width * 9 / 16),
                        Constraint.RelativeToParent(parent => parent.Width),
                        Constraint.RelativeToParent(parent => parent.Height - (parent.Width * 9 / 16))
                    }
                }
            };
        }

        /// <summary>
        /// Wraps the current Model in an update request and awaits the profile update. Because the
        /// method is async void, its caller (the image controls' ImageChanged callback) regains
        /// control at the first await and cannot await the save.
        /// </summary>
        protected async void Save()
        {
            var model = new Request { User = this.Model };
            await new ProfileController().UpdateAsync(model);
        }

        /// <summary>
        /// Resolves the PIN page and calls its UpdateView before showing it modally. It then waits
        /// for WaitForResult to complete and dismisses the page only after the result arrives.
        /// </summary>
        protected async void ShowMemberPinPage()
        {
            var memberPinPage = Resolver.Resolve<MemberPinCommitmentPage>();
            memberPinPage.UpdateView();
            await Navigation.PushModalAsync(memberPinPage);
            await memberPinPage.WaitForResult();
            await Navigation.PopModalAsync();
        }

        public Image MemberPinToolbarButton { get; set; }

        protected override void SetupToolbar()
        {
            base.SetupToolbar();

            // A 25 x 25 barcode image acting as a toolbar button; a tap starts ShowMemberPinPage
            // without awaiting it.
            MemberPinToolbarButton = new Image
            {
                WidthRequest = 25, 
                HeightRequest = 25, 
                Source = "Images/Barcode.png",
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            MemberPinToolbarButton.GestureRecognizers.Add(
                new TapGestureRecognizer
                    {
                        Command = new Command(() => ShowMemberPinPage())
                    });

            // The image is wrapped in a StackLayout tagged ToolbarButton before it joins the
            // inherited ToolbarElements collection.
            this.ToolbarElements.Add(
                new StackLayout
                {
                    ClassId = "ToolbarButton",
                    Children =
                        {
                            MemberPinToolbarButton
                        }
                });
        }

        /// <summary>
        /// Fetches the profile first, then takes the settings from the resolver; both must be set
        /// before OnPageLoaded reads them.
        /// </summary>
        protected override async Task LoadPageAsync()
        {
            var profile = await new ProfileController().ShowAsync();
            this.Model = profile.User;
            this.ApplicationSettings = Resolver.Resolve<Settings.Response>();
        }

        protected override void OnPageLoaded()
        {
            // Setting the binding context here makes the Image and CoverPhoto bindings from
            // SetupControls apply to the loaded profile.
            this.ProfileImage.BindingContext = this.Model;
            this.CoverImage.BindingContext = this.Model;

            // Picks the first settings entry for the left button. With no entry, FirstOrDefault
            // gives null and the defaults from SetupControls stay. With several entries, only the
            // first counts.
            this.SetRoundButtonSettings(
                LeftRoundButton,
                this.ApplicationSettings.Buttons
                    .Where(
                        x => x.Button == Api.Models.Serialize.MobileApplicationSection.Button.LeftButton)
                    .FirstOrDefault());

            this.SetRoundButtonSettings(
                RightRoundButton,
                this.ApplicationSettings.Buttons
                    .Where(
                        x => x.Button == Api.Models.Serialize.MobileApplicationSection.Button.RightButton)
                    .FirstOrDefault());
        }

        /// <summary>
        /// Returns a new command on each call, chosen by the configured section.
        /// </summary>
        protected ICommand GetCommandForSection(Section section)
        {
            switch (section)
            {
                case Section.Classes:
                    return new PushNavigationCommand<ServicesPage>(this.Navigation);

                case Section.Products:

                    return new PushNavigationCommand<ServicePackagesPage>(this.Navigation);

                case Section.Timetable:
                    return new PushNavigationCommand<ClubSchedulePage>(this.Navigation);

                case Section.Trainers:
                    return new PushNavigationCommand<TrainersPage>(this.Navigation);
                // Any other section gives null, which SetRoundButtonSettings passes straight into
                // its CompositeCommand.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Overwrites a round button's short label, description and command from a settings entry;
        /// a null entry leaves the button as SetupControls built it.
        /// </summary>
        protected void SetRoundButtonSettings(RobLabeledRoundButton button, Api.Models.Serialize.MobileApplicationButton.Index buttonSettings)
        {
            if (buttonSettings == null)
            {
                return;
            }

            // The lambda captures buttonSettings, so the category is written to the shared
            // ServiceCategories instance when the button is tapped, not when it is configured.
            var serviceCategoryCommand = new Command(
                () =>
                {
                    Resolver.Resolve<ServiceCategories>().Current = buttonSettings.ServiceCategory;
                });

            button.ShortLabel.Text = buttonSettings.Name;
            button.DescriptionLabel.Text = buttonSettings.Title;
            // Combines setting the category with the section's navigation; this replaces the
            // default command assigned in SetupControls.
            button.Command = new CompositeCommand(serviceCategoryCommand, this.GetCommandForSection(buttonSettings.Section));
        }
    }
}
