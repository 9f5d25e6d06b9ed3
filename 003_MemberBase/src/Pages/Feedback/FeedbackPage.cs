/*
 * Lets a member write feedback text, optionally attach one image or video, and send it through a
 * feedback controller. SelectAttachment fills the Attachment and AttachmentType pair from an
 * action sheet and the media picker, and UpdateUI relabels the attach button and description from
 * that type. SendFeedback reads the same pair to build the request, so the two are changed
 * together. When Trainer is set, the title is personalised and the trainer's Id becomes the
 * request's recipient.
 */
using Xamarin.Forms;
using App.Platform.Forms.Controls;
using App.Platform.Ioc.SimpleAdvancedInjector;
using Member.Base.Api.Controllers.Users;
using Member.Base.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize.Error;
using Member.Base.Api.Models.Serialize.Trainer;
using Member.Base.Api.Models.Feedbacks.Create;
using System;
using System.Collections.Generic;
using XLabs.Forms;
using XLabs.Ioc;
using XLabs.Platform.Services.Media;
using Device = Xamarin.Forms.Device;

namespace Member.Base.Pages.Feedback
{
    [Provides(typeof(FeedbackPage))]
    public class FeedbackPage : AsyncContentPage
    {

        public FeedbackPage()
        {
        }

        public ToolbarItem ToolbarSendButton { set; get; }
        public Editor TextArea { set; get; }
        public Label AttachmentDescription { set; get; }
        public Button AttachButton { set; get; }
        public Button SendButton { set; get; }
        /// <summary>
        /// Kept in step with Attachment: None while no file is held, otherwise the kind of the last
        /// chosen file. It also yields the content type sent with the file.
        /// </summary>
        public AttachmentTypeEnum AttachmentType { set; get; }
        public MediaFile Attachment { set; get; }

        /// <summary>
        /// Optional. When it is null, SendToUserId is sent as null and the title stays generic.
        /// </summary>
        public Show Trainer { set; get; }

        protected override void SetupControls()
        {
            base.Title = Localization.FeedbackPage.Title;
            TextArea = new EditorWithPlaceholder
            {
                Placeholder = Localization.FeedbackPage.TextAreaPlaceholder,
                HeightRequest = 340
            };
            AttachmentDescription = new Label();
            AttachButton = new Button
            {
                Command = new Command(SelectAttachment)
            };
            // AttachmentType still holds its default None here, so the controls start with the
            // no-attachment texts.
            UpdateUI(); 
        }

        public override void UpdateView()
        {
            base.UpdateView();
            if (Trainer != null)
            {
                // PersonalTitle is a format string whose first placeholder receives the trainer's
                // first name.
                base.Title = string.Format(Localization.FeedbackPage.PersonalTitle, this.Trainer.FirstName);
            }
        }

        protected override void SetupLayout()
        {
            // Places the controls that SetupControls created, so SetupControls must have run first
            // or these children would be null.
            Content = new StackLayout
            {
                Children =
                {
                    TextArea,
                    new StackLayout
                    {
                        Children =
                        {
                            AttachmentDescription,
                            AttachButton
                        }
                    }
                }
            };
        }

        protected override void SetupToolbar()
        {
            SendButton = new Button
            {
                ClassId = "ToolbarButton",
                Command = new Command(SendFeedback),
                Text = Localization.FeedbackPage.SendButtonText
            };
            ToolbarElements.Add(new StackLayout
            {
                ClassId = "ToolbarButton",
                Children = { SendButton }
            });
        }

        protected virtual async void SendFeedback()
        {
            // Disabled while the request is in flight so a second tap cannot send the same
            // feedback twice. It is enabled again once CreateAsync returns.
            SendButton.IsEnabled = false;
            Request request = new Api.Models.Feedbacks.Create.Request
            {
                Feedback = new Api.Models.Serialize.Feedback.Form
                {
                    Text = TextArea.Text,
                    SendToUserId = Trainer?.Id
                }
            };

            if (Attachment != null)
            {
                request.Feedback.Filename = new App.Platform.Api.Fields.Attachment
                {
                    Path = Attachment.Path,
                    ContentType = AttachmentType.ToString().ToLower() + "/*"
                };
            }
            
            var controller = new FeedbackController();
            var result = await controller.CreateAsync(request);
            SendButton.IsEnabled = true;
            // Only the first error is shown to the user.
            if (result.Feedback.Errors.Count > 0)
            {
                var error = result.Feedback.Errors[0];
                string message = "Unkown error";
                try
                {
                    // Looks up a message by the error's On value and then its Type. Any exception,
                    // such as a missing key, is swallowed and leaves the fallback text.
                    message = Localization.SettingsChangePasswordPage.Errors[error.On][error.Type];
                }
                catch {}

                await DisplayAlert("Error", message, "OK");
            }
            else
            {
                await DisplayAlert("Success", "Thank you for your feedback. It has been forwarded to the responsible party.", "OK");
            }
        }

        /// <summary>
        /// None is the enum's default value, which UpdateUI treats as having no attachment.
        /// </summary>
        public enum AttachmentTypeEnum
        {
            None,
            Image,
            Video
        };
        protected async virtual void SelectAttachment()
        {
            // Passing null as the destructive button hides Remove when nothing is attached. The
            // result is the text of the tapped button, and Cancel matches none of the branches
            // below, so the attachment is left unchanged.
            var result = await DisplayActionSheet(null, Localization.FeedbackPage.BottomMenu.Cancel, Attachment == null ? null : Localization.FeedbackPage.BottomMenu.Remove, Localization.FeedbackPage.BottomMenu.TakeImage, Localization.FeedbackPage.BottomMenu.PickImage, Localization.FeedbackPage.BottomMenu.TakeVideo, Localization.FeedbackPage.BottomMenu.PickVideo);
            var mediaPicker = Resolver.Resolve<IMediaPicker>();
            // Each branch compares against the same localized string shown in the sheet, so the
            // menu texts have to be distinct for the right branch to run.
            if (result == Localization.FeedbackPage.BottomMenu.PickImage)
            {
                Attachment = await mediaPicker.SelectPhotoAsync(new CameraMediaStorageOptions());
                AttachmentType = AttachmentTypeEnum.Image;
            }

            if (result == Localization.FeedbackPage.BottomMenu.TakeImage)
            {
                Attachment = await mediaPicker.TakePhotoAsync(new CameraMediaStorageOptions());
                AttachmentType = AttachmentTypeEnum.Image;
            }

            if (result == Localization.FeedbackPage.BottomMenu.PickVideo)
            {
                Attachment = await mediaPicker.SelectVideoAsync(new VideoMediaStorageOptions());
                AttachmentType = AttachmentTypeEnum.Video;
            }

            if (result == Localization.FeedbackPage.BottomMenu.TakeVideo)
            {
                Attachment = await mediaPicker.TakeVideoAsync(new VideoMediaStorageOptions());
                AttachmentType = AttachmentTypeEnum.Video;
            }

            
            if (result == Localization.FeedbackPage.BottomMenu.Remove)
            {
                Attachment = null;
                AttachmentType = AttachmentTypeEnum.None;
            }

            // Runs for every outcome, including Cancel, so the labels reflect the current
            // AttachmentType.
            UpdateUI();
        }

        /// <summary>
        /// Sets both texts from AttachmentType alone and does not look at Attachment itself.
        /// </summary>
        protected void UpdateUI()
        {
            switch (AttachmentType)
            {
                case AttachmentTypeEnum.None:
                    AttachButton.Text = Localization.FeedbackPage.NoneAttachButtonText;
                    AttachmentDescription.Text = Localization.FeedbackPage.NoneAttachmentDescriptionText;
                    break;
                case AttachmentTypeEnum.Image:
                    AttachButton.Text = Localization.FeedbackPage.ImageAttachButtonText;
                    AttachmentDescription.Text = Localization.FeedbackPage.ImageAttachmentDescriptionText;
                    break;
                case AttachmentTypeEnum.Video:
                    AttachButton.Text = Localization.FeedbackPage.VideoAttachButtonText;
                    AttachmentDescription.Text = Localization.FeedbackPage.VideoAttachmentDescriptionText;
                    break;

            }
        }
    }
}
