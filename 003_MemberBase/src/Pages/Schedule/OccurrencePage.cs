/*
 * Loads one occurrence by ModelId for the currently selected linked client. It fills labels with
 * the time, title, location, duration, group size and description, and shows an ActionView for the
 * occurrence's first available action. LoadPageAsync stores the response in Model, which
 * OnPageLoaded then reads without a null check, so loading must finish first. Taps on the action
 * view reach PerformAction, which locks the view and confirms late cancellations. It then calls
 * the controller and finishes with UpdateView.
 */
using System;
using App.Platform.Forms.Pages;
using App.Platform.Utils;
using App.Platform.Forms.Controls;
using Xamarin.Forms;
using Member.Base.Api.Models.Serialize.Client;
using App.Platform.Ioc.SimpleAdvancedInjector;
using Member.Base.Api.Controllers.Schedule;
using System.Threading.Tasks;
using Member.Base.Api.Models.Occurrences.Show;
using XLabs.Ioc;
using Member.Base.Api.Models.Occurrences.Index;
using Member.Base.Views.Schedule;
using Member.Base.Views;
using Member.Base.Api.Models.Serialize.Occurrence;

namespace Member.Base.Pages.Schedule
{
    [Provides(typeof(OccurrencePage))]
    public class OccurrencePage : AsyncContentPage
    {
        #region Data

        /// <summary>
        /// Must be set before loading, since it is the id passed to ShowAsync.
        /// </summary>
        public long ModelId { get; set; }

        /// <summary>
        /// Stays null until LoadPageAsync completes, and is then replaced on every load.
        /// </summary>
        public Member.Base.Api.Models.Serialize.Occurrence.Form Model { get; set; }

        #endregion

        #region Controls

        protected Label TimeLabel;
        protected Label ServiceTitleLabel;
        protected Label LocationLabel;
        /// <summary>
        /// Typed on the occurrence form, so the button's command parameter and the ActionRequested
        /// arguments carry this model.
        /// </summary>
        protected ActionView<Api.Models.Serialize.Occurrence.Form> ActionView;
        /// <summary>
        /// This class never creates LogoImage, which is why OnPageLoaded checks it for null. A
        /// subclass can assign it to get a logo.
        /// </summary>
        protected Image LogoImage { get; set; }

        public Label BigServiceTitleLabel { get; set; }

        #region Occurrence details

        protected StackLayout ServiceDescriptionLayout;

        public Label ServiceDurationLabel { get; set; }

        public Label ServiceGroupSizeLabel { get; set; }

        protected Label ServiceDescriptionLabel { get; set; }

        #endregion

        #endregion

        protected override void SetupControls()
        {
            this.ActionView = new ActionView<Api.Models.Serialize.Occurrence.Form>();
            // Routes the action button's taps, with the occurrence and its first action, into
            // PerformAction.
            this.ActionView.ActionRequested += this.PerformAction;

            this.BigServiceTitleLabel = new Label { ClassId = "BigServiceTitleLabel", StyleId = "BigServiceTitleLabel" };
            this.TimeLabel = new Label { ClassId = "TimeLabel", StyleId = "TimeLabel" };
            this.ServiceTitleLabel = new Label { ClassId = "ServiceTitleLabel", StyleId = "ServiceTitleLabel" };
            this.LocationLabel = new Label { ClassId = "LocationLabel", StyleId = "LocationLabel" };

            this.ServiceDurationLabel = new Label { ClassId = "DurationLabel", StyleId = "DurationLabel" };
            this.ServiceDescriptionLabel = new Label { ClassId = "DescriptionLabel", StyleId = "DescriptionLabel" };
            this.ServiceGroupSizeLabel = new Label { ClassId = "GroupSizeLabel", StyleId = "GroupSizeLabel" };

            // Wraps the description label so the whole section can be hidden when the description
            // is empty.
            this.ServiceDescriptionLayout = new StackLayout
            {
                ClassId = "ServiceDescription",
                Children = 
                {
                    this.ServiceDescriptionLabel
                }
            };

            this.ToolbarLocationsButton = this.GetToolbarLocationsButton(true);
        }

        protected override async System.Threading.Tasks.Task LoadPageAsync()
        {
            // Scopes the request to the linked client that is current at load time.
            var request = new Api.Models.Occurrences.Show.Request
            {
                ClientId = Resolver.Resolve<Member.Base.Api.LinkedClients>().Current.Id
            };
            var response = await new OccurrencesController().ShowAsync(this.ModelId, request);
            this.Model = response.Occurrence;
        }

        protected override void OnPageLoaded()
        {
            if (this.LogoImage != null)
            {
                // A null or empty logo URL hides the image. Otherwise the image loads from the
                // URL, and a malformed URL makes the Uri constructor throw.
                if (!String.IsNullOrEmpty(this.Model.ServiceLogoUrl))
                {
                    this.LogoImage.Source = new Uri(this.Model.ServiceLogoUrl);
                    this.LogoImage.IsVisible = true;
                }
                else
                {
                    this.LogoImage.IsVisible = false;
                }
            }

            // Formats the localized time with the localized pattern. The null format provider
            // means the current culture's conventions apply.
            this.TimeLabel.Text = this.Model.OccursAt.ToLocal().ToString(this.Localization.OccurrencePage.TimeLabelFormat, null);
            this.ServiceTitleLabel.Text = this.Model.ServiceTitle;

            this.BigServiceTitleLabel.Text = this.Model.ServiceTitle;
            // With LocationName "Gym" and SubLocationName "Gym", the label reads "at Gym". With
            // SubLocationName "Studio 2", it reads "at Gym (Studio 2)". The "at" prefix is not
            // localized.
            this.LocationLabel.Text = this.Model.LocationName == this.Model.SubLocationName 
                    ? string.Format("at {0}", this.Model.LocationName) 
                    : string.Format("at {0} ({1})", this.Model.LocationName, this.Model.SubLocationName);

            // The duration and group size are inserted into localized format strings as the {0}
            // argument.
            this.ServiceDurationLabel.Text = string.Format(this.Localization.OccurrencePage.DurationLabelFormat, this.Model.Duration);
            this.ServiceGroupSizeLabel.Text = string.Format(this.Localization.OccurrencePage.GroupSizeLabelFormat, this.Model.ServiceGroupSize);
            this.ServiceDescriptionLabel.Text = this.Model.ServiceDescription;
            // Hides the description block when the text is null or empty, so no blank section
            // takes space.
            this.ServiceDescriptionLayout.IsVisible = !string.IsNullOrEmpty(this.Model.ServiceDescription);

            // The action view shows only the first entry of the occurrence's Actions list, or a
            // read-only state if the list is empty.
            this.ActionView.UpdateView(this.Model);
        }

        protected override void SetupLayout()
        {

            this.ClassId = "OccurrencePage";

            this.Content = new StackLayout
            {
                Children =
                {
                    new StackLayout
                    {
                        Children =
                        {
                            this.BigServiceTitleLabel,

                            new StackLayout
                            {
                                ClassId = "Occurrence",

                                Children = 
                                {
                                    new StackLayout
                                    {
                                        Children = 
                                        {
                                            this.TimeLabel,
                                            this.ServiceTitleLabel,
                                            this.LocationLabel
                                        }
                                    },

                                    this.ActionView
                                }
                            },

                            new StackLayout
                            {
                                ClassId = "ServiceSummary",

                                Children = 
                                {
                                    this.ServiceDurationLabel,
                                    this.ServiceGroupSizeLabel,
                                }
                            },

                            this.ServiceDescriptionLayout
                        }
                    },

                    new LinkedClientsBottomToolbar(null, null)
                    {
                        OnBookingClientChanged = (Api.Models.Serialize.Client.Index client) => 
                        {
                            // The new client argument goes unused. Both LoadPageAsync and
                            // PerformAction read LinkedClients.Current themselves when they need
                            // the client.
                            this.UpdateView();
                        }
                    }
                }
            };
        }

        /// <summary>
        /// This handler is async void because it serves as an event handler. Locking first swaps
        /// the button for the spinner, so the action can't be tapped again while the alert or
        /// request is pending.
        /// </summary>
        protected async void PerformAction(Member.Base.Api.Models.Serialize.Occurrence.Form occurrence, Api.Models.Serialize.Occurrence.Action action)
        {
            this.ActionView.Locked = true;
            if (action == Api.Models.Serialize.Occurrence.Action.LateCancel)
            {
                // Cancelling the warning unlocks the view and redraws the same occurrence, so its
                // button caption comes back without any server call.
                bool ok = await this.DisplayAlert("Warning", this.Localization.SchedulePage.LateCancelWarning, "OK", "Cancel");
                if (!ok)
                {
                    this.ActionView.Locked = false;
                    this.ActionView.UpdateView(occurrence);
                    return;
                }
            }

            // The action is performed for the current linked client, which may differ from the
            // client the page was loaded for.
            var result = await new OccurrencesController().PerformActionAsync(occurrence, action, Resolver.Resolve<Member.Base.Api.LinkedClients>().Current);
            // Any failure shows the same fixed alert, whatever the action. Only a successful Book
            // or Wait triggers the RateMe booking hook.
            if (!result.Success)
            {
                await this.DisplayAlert("CAN'T JOIN", "IT APPEARS THAT YOU CANNOT JOIN THIS EVENT. PLEASE CHECK IF YOU HAVE ENOUGH CREDITS AND YOU DON'T PARTICIPATE IN OTHER APPOINTMENTS AT THE SAME TIME.", "OK");
            }
            else if (action == Api.Models.Serialize.Occurrence.Action.Book || action == Api.Models.Serialize.Occurrence.Action.Wait)
            {
                await Resolver.Resolve<RateMe>().EventSuccessfullBooking();
            } 

            // Unlocking hides the spinner, and UpdateView then refreshes the page after the
            // action.
            this.ActionView.Locked = false;
            this.UpdateView();
        }
    }
}
