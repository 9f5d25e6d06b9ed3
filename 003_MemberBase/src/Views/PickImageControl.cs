/*
 * Image picker control: a full-size image with a small change icon on top. A tap anywhere runs
 * SelectAttachment, which offers Cancel, Remove, Take or Pick in an action sheet. Each path that
 * changes the image stores a new Attachment, whose setter shows its path, url or Placeholder, and
 * then calls ImageChanged. Enabled hides the icon and blocks picking.
 */
using App.Platform.Api.Fields;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using XLabs.Ioc;
using XLabs.Platform.Services.Media;

namespace Member.Base.Views
{
    public class PickImageControl<ImageType> : CommandRelativeLayout where ImageType : Image, new()
    {
        /// <summary>
        /// A bindable two-way property, so a view model can read the picked attachment back. A
        /// change made through the binding is routed into the Attachment setter, which refreshes
        /// the image.
        /// </summary>
        public static BindableProperty AttachmentProperty =
            BindableProperty.Create("Attachment", typeof(Attachment), typeof(PickImageControl<ImageType>),
                                    null,
                                    BindingMode.TwoWay,
                                    propertyChanging:
                                        (bindable, oldValue, newValue) =>
                                            ((PickImageControl<ImageType>)bindable).Attachment = (Attachment) newValue);

        public bool enabled = true;

        protected ContentPage page;

        /// <summary>
        /// The x and y constraint factories receive the icon size (30), so a caller can place the
        /// icon, for example 30 units in from the right edge.
        /// </summary>
        public PickImageControl(ContentPage page, Func<int, Constraint> xConstraint,
                                Func<int, Constraint> yConstraint)
            : base()
        {
            this.page = page;

            ImageControl = new ImageType();

            var photoImageSize = 30;

            PhotoImage = new Image()
            {
                Source = "Images/ChangeImageIcon.png",
                WidthRequest = photoImageSize,
                HeightRequest = photoImageSize
            };

            // The image is pinned at 0,0 and sized to the parent's full width and height, so it
            // fills the whole control.
            this.Children.Add(ImageControl,
                              Constraint.RelativeToParent((parent) => 0),
                              Constraint.RelativeToParent((parent) => 0),
                              Constraint.RelativeToParent((parent) => parent.Width),
                              Constraint.RelativeToParent((parent) => parent.Height));
            
            this.Children.Add(PhotoImage,
                              xConstraint(photoImageSize),
                              yConstraint(photoImageSize),
                              Constraint.RelativeToParent((parent) => photoImageSize),
                              Constraint.RelativeToParent((parent) => photoImageSize));

            this.Command = new Command(SelectAttachment);

        }

        public string Placeholder { get; set; }

        public ImageType ImageControl { get; set; }

        public Image PhotoImage { get; set; }

        public Action ImageChanged { get; set; }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                PhotoImage.IsVisible = value;
                enabled = value;
            }
        }

        protected async virtual void SelectAttachment()
        {
            // A disabled control ignores taps, and no action sheet is shown.
            if (!Enabled) return;

            var localization = Resolver.Resolve<Localization>();

            // The action sheet returns the text of the button that was tapped. Remove is passed as
            // the destructive button only when the attachment has a Url, so otherwise it is not
            // offered.
            string source = await page.DisplayActionSheet(
                null,
                localization.FeedbackPage.BottomMenu.Cancel,
                Attachment.Url == null ? null : localization.FeedbackPage.BottomMenu.Remove,
                localization.FeedbackPage.BottomMenu.TakeImage,
                localization.FeedbackPage.BottomMenu.PickImage
            );

            // Cancel changes nothing; Remove saves an attachment flagged for removal, which shows the
            // placeholder.
            if (source == localization.FeedbackPage.BottomMenu.Cancel) return;

            if (source == localization.FeedbackPage.BottomMenu.Remove)
            {
                // This attachment has no Path and no Url, so the setter falls through to
                // Placeholder.
                Attachment = new Attachment { Remove = true };
                if ( ImageChanged != null ) ImageChanged();
                return;
            }

            var mediaPicker = Resolver.Resolve<IMediaPicker>();

            MediaFile photo = null;

            try
            {
                if (source == localization.FeedbackPage.BottomMenu.PickImage)
                {
                    photo = await mediaPicker.SelectPhotoAsync(new CameraMediaStorageOptions());
                }
                if (source == localization.FeedbackPage.BottomMenu.TakeImage)
                {
                    photo = await mediaPicker.TakePhotoAsync(new CameraMediaStorageOptions());
                }
            }
            catch
            {
                // A failed or cancelled picker call leaves the current attachment and image
                // unchanged, and ImageChanged is not called.
                return;
            }

            // If no choice set a photo, or the picker returned none, nothing changes.
            if (photo != null)
            {
                // The stored path is the one returned by the orientation normalizer, not the
                // picker's raw file path.
                var normalizePath = Resolver.Resolve<App.Platform.Media.INormalizeImageOrientation>().NormalizeImage(photo.Path);

                Attachment = new Attachment
                {
                    Path = normalizePath,
                    ContentType = "image/*"
                };

                // The photo's stream is disposed only after the normalizer has read the file.
                photo.Source.Dispose();

                if ( ImageChanged != null ) ImageChanged();
            }


        }

        public Attachment Attachment
        {
            get { return (Attachment)GetValue(AttachmentProperty); }
            set
            {
                SetValue(AttachmentProperty, value);
                // The first non-null value is shown: a new Path, then a server Url, then
                // Placeholder. The value must not be null, since its Path is read.
                var path = value.Path ?? value.Url ?? Placeholder;
                ImageControl.Source = path;
                ImageControl.Aspect = Aspect.AspectFill;
            }
        }
    }
}
