/*
 * Shows one service. LoadPageAsync fetches it by ModelId through ServicesController.ShowAsync and
 * stores it in Model, and OnPageLoaded copies its title, description, duration, group size, video
 * URL and starred state into the controls that SetupControls and SetupToolbar build. Every method
 * that reads Model depends on that load having succeeded. The toolbar star button toggles
 * Model.Starred through StarsController and then re-runs OnPageLoaded. The book button sends group
 * services to the club schedule and the rest to the timeslot list.
 */
using App.Platform.Api;
using App.Platform.Forms;
using App.Platform.Forms.Controls;
using App.Platform.Ioc.SimpleAdvancedInjector;
using Member.Base.Api.Controllers.Services;
using Member.Base.Api.Controllers.Tags;
using Member.Base.Api.Models.Serialize.Service;
using Member.Base.Api.Models.Services.Show;
using Member.Base.Api.Models.Stars.Touch;
using Member.Base.Commands;
using Member.Base.Pages.Schedule;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Member.Base.Pages.Services
{
    [Provides(typeof(ServicePage))]
    public class ServicePage : AsyncContentPage
    {
        /// <summary>
        /// Controls are not built here. SetupControls and SetupToolbar create them, so the control
        /// properties stay null until those run.
        /// </summary>
        public ServicePage()
        {
            
        }
        public Label TitleLabel { get; set; }
        public Label DescriptionLabel
        {
            get; set;
        }
        public Label DurationLabel
        {
            get; set;
        }
        public Label GroupSizeLabel
        {
            get; set;
        }
        public Image LogoImage
        {
            get; set;
        }
        public Button BookButton { get; set; }
        /// <summary>
        /// Assigned only in SetupToolbar; ToggleStarred turns its IsLoading on and off around the
        /// star request.
        /// </summary>
        protected LoadingStackLayout ToolbarStarButtonLoadingStackLayout
        {
            get; set;
        }
        protected SmartVideoView VideoView
        {
            get; set;
        }

        #region API
        /// <summary>
        /// Identifier passed to ShowAsync. It has to be set before the page loads, since
        /// LoadPageAsync reads nothing else to choose the service.
        /// </summary>
        public Int64 ModelId { get; set; }
        /// <summary>
        /// Null until LoadPageAsync stores a successful response. OnPageLoaded, ToggleStarred and
        /// the book command all dereference it.
        /// </summary>
        public Show Model { get; set; }
        #endregion

        protected override void SetupControls()
        {
            // Reads the shared Localization at control setup, so Localization.ServicePage must
            // already be assigned.
            Title = Localization.ServicePage.Title;
            TitleLabel = new Label
            {
                ClassId = "TitleLabel",
                StyleId = "TitleLabel"
            };
            DurationLabel = new Label
            {
                ClassId = "DurationLabel",
                StyleId = "DurationLabel"
            };
            DescriptionLabel = new Label
            {
                ClassId = "DescriptionLabel",
                StyleId = "DescriptionLabel"
            };
            GroupSizeLabel = new Label
            {
                ClassId = "GroupSizeLabel",
                StyleId = "GroupSizeLabel"
            };
            VideoView = new SmartVideoView
            {
                ClassId = "Service Video View",
                StyleId = "Service Video View"
            };
            LogoImage = new Image();
            ToolbarLocationsButton = GetToolbarLocationsButton(true);
			BookButton = new Button
			{
				Text = Localization.ServicePage.BookButtonText,
				StyleId = "BookButton",
			    Command = new Command(() =>
			    {
			        // The branch is decided at tap time from the loaded Model. A GroupSize of 8
			        // opens ClubSchedulePage filtered by this service's Id, while 1, 0 or a
			        // negative size opens TimeslotsPage with the whole Show model.
			        if (Model.GroupSize > 1)
			        {
                        new PushNavigationCommand<ClubSchedulePage>(Navigation, page =>
                        {
                            page.ServiceId = Model.Id;
                        })
                        .Execute(null);
			        }
			        else
			        {
                        new PushNavigationCommand<TimeslotsPage>(Navigation, page =>
                        {
                            page.Service = Model;
                        }).Execute(null);
			        }
			    })
			};
        }

        protected override void SetupLayout()
        {
            Content = new StackLayout
            {
                Children =
                {
                    new StackLayout
                    {
                        Children =
                        {
                            VideoView,
                            TitleLabel,
                            new StackLayout
                            {
                                ClassId = "BookSection",
                                Children =
                                {
                                    new StackLayout
                                    {
                                        Children =
                                        {
                                            DurationLabel,GroupSizeLabel
                                        }
                                    },BookButton
                                }
                            },
                            new StackLayout
                            {
                                Children =
                                {
                                    new ScrollView
                                    {
                                        // Only the description scrolls; the video, title and
                                        // booking section above it stay in place.
                                        Content = DescriptionLabel
                                    }
                                },
                                ClassId = "DescriptionLabel"
                            }
                        }
                    }
                }
            };
        }
        /// <summary>
        /// Declared async void because it is the body of a Command.
        /// </summary>
        protected async void ToggleStarred()
        {
            ToolbarStarButtonLoadingStackLayout.IsLoading = true;
            // The flag is flipped locally before the request and flipped back if the call fails,
            // so the icon shows the state the server stored.
            Model.Starred = !Model.Starred;
            // Any status other than OK reverts the local flip, so the flag ends at its earlier
            // value.
            if ((await new StarsController().StarService(Model.Id, Model.Starred)).StatusCode != StatusCode.OK)
                Model.Starred = !Model.Starred;
            ToolbarStarButtonLoadingStackLayout.IsLoading = false;
            // Re-running OnPageLoaded switches the star button's StyleId and ClassId to the final
            // Starred value. It also rewrites every label from Model.
            OnPageLoaded();
        }
        #region AsyncContentPage
        protected override async Task LoadPageAsync()
        {
            var response = await new ServicesController().ShowAsync(ModelId, null);
            // A non-OK response throws a plain Exception before the assignment, so Model keeps its
            // previous value, which is null on the first load.
            if (response.StatusCode != StatusCode.OK)
                throw new Exception();
            Model = response.Service;

        }

        protected override void SetupToolbar()
        {
            // The base toolbar is set up first, so the star layout inserted below lands ahead of
            // whatever elements the base already added.
            base.SetupToolbar();

            ToolbarStarButton = new Button
            {
                StyleId = "Empty Toolbar Star Button",
                ClassId = "EmptyToolbarStarButton",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Command = new Command(ToggleStarred)
            };
            ToolbarStarButtonLoadingStackLayout = new LoadingStackLayout
            {
                Children =
					{
						ToolbarStarButton
					}
            };
            // Index 0 puts the star ahead of every element already in ToolbarElements.
            ToolbarElements.Insert(0, ToolbarStarButtonLoadingStackLayout);
        }
        protected override void OnPageLoaded()
        {
            TitleLabel.Text = Model.ServiceTitle;
            DescriptionLabel.Text = Model.Declaration;
            DurationLabel.Text = string.Format(Localization.ServicePage.DurationLabelFormat, Model.DurationInHours, Model.DurationInMinutes);
            GroupSizeLabel.Text = string.Format(Localization.ServicePage.GroupSizeLabelFormat, Model.GroupSize);
            // A null or empty VideoUrl hides the video view, but the Url is still assigned either
            // way.
            VideoView.IsVisible = !string.IsNullOrEmpty(Model.VideoUrl);
            VideoView.Url = Model.VideoUrl;

            // This guard lets the labels still be filled when the star button has not been created
            // yet.
            if (ToolbarStarButton != null)
            {
                // StyleId and ClassId are switched together, so both the visual style and the
                // identifier reflect the starred state.
                ToolbarStarButton.StyleId = Model.Starred ? "Filled Toolbar Star Button" : "Empty Toolbar Star Button";
                ToolbarStarButton.ClassId = Model.Starred ? "FilledToolbarStarButton" : "EmptyToolbarStarButton";
            }
        }
        #endregion
    }

}
