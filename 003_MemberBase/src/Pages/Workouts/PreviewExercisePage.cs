/*
 * Previews a single exercise from Model: an embedded video, its name, subtitle and description,
 * and up to five title and value rows chosen by the exercise kind. SetupControls creates the fixed
 * labels, SetupLayout builds the rows, and UpdateView fills everything in from Model. Model must
 * therefore be assigned before UpdateView runs, for example by a lambda passed to
 * PushNavigationCommand.
 */
using System;
using App.Platform.Forms.Pages;
using NodaTime;
using App.Platform.Ioc.SimpleAdvancedInjector;
using XLabs.Ioc;
using App.Platform.Utils;

using Xamarin.Forms;
using App.Platform;
using Member.Base.Api.Models.Serialize.Excercise;


namespace Member.Base.Pages.Workouts
{
    [Provides(typeof(PreviewExercisePage))]
    public class PreviewExercisePage : AsyncContentPage
    {
        /// <summary>
        /// Must be set before UpdateView, with PreviewVideo and LoopVideo both non-null, because
        /// their members are read without checks.
        /// </summary>
        public Api.Models.Serialize.Excercise.Show Model { get; set; }

        /// <summary>
        /// Hidden when neither the preview video nor the loop video has a player URL.
        /// </summary>
        public WebView WebView;
        /// <summary>
        /// Fixed row count; the Tabata kind fills all five rows, so this must stay at least 5.
        /// </summary>
        public const int NUMBER_OF_LABELS = 5;
        public StackLayout LabelsLayout;
        public Label NameLabel;
        /// <summary>
        /// Both arrays start as nulls and are filled only in SetupLayout.
        /// </summary>
        public Label [] TitleLabels = new Label [NUMBER_OF_LABELS];
        public Label [] ValueLabels = new Label [NUMBER_OF_LABELS];
        public Label SubtitleLabel { get; set;}    
        public Label DescriptionLabel { get; set;}

        public PreviewExercisePage ()
        {
        
        }

        protected override void SetupControls ()
        {
            base.SetupControls ();
            WebView = new WebView ();
            NameLabel = new Label {
                ClassId = "NameLabel",
            };

            SubtitleLabel = new Label
            {
                ClassId = "Subtitle",
            };
            DescriptionLabel = new Label
            {
                ClassId = "Description",
            };

            // Starts with the three fixed labels, and SetupLayout appends one row per label pair
            // beneath them.
            LabelsLayout = new StackLayout
            {
                ClassId = "LabelsLayout",
                Children = 
                {
                    NameLabel,
                    SubtitleLabel,
                    DescriptionLabel
                }
            };
           

        }

        /// <summary>
        /// Rows are created here, after SetupControls, and appended to LabelsLayout below the
        /// name, subtitle and description. UpdateView relies on both arrays being filled.
        /// </summary>
        protected override void SetupLayout ()
        {
            base.SetupLayout ();

            this.Content = new StackLayout {
                Children = 
                {
                    WebView,
                    LabelsLayout
                }
            };

            for (int i = 0; i < NUMBER_OF_LABELS; i++) {

                TitleLabels [i] = new Label
                {
                    ClassId = "TitleLabel"
                };
                ValueLabels [i] = new Label
                {
                    ClassId = "ValueLabel"
                };

                // Each row lays out its title to the left of its value.
                LabelsLayout.Children.Add (new StackLayout {
                    Children = {
                        TitleLabels[i],
                        ValueLabels[i],
                     },
                    Orientation  = StackOrientation.Horizontal,
                });
            }

        }

        public override void UpdateView ()
        {
            base.UpdateView ();
            Title = Model.Name;
            NameLabel.Text = Model.Name;
            // The preview video is preferred and the loop video is the fallback. For example, an
            // empty preview URL with a loop URL set embeds the loop video, and two empty URLs hide
            // the view.
            if (String.IsNullOrEmpty (Model.PreviewVideo.PlayerUrl))
            {
                if (string.IsNullOrEmpty (Model.LoopVideo.PlayerUrl))
                {
                    WebView.IsVisible = false;
                } else
                {

                    WebView.IsVisible = true;
                    // The HTML comes from VideoNetworks.EmbedVideoCode, with the player URL as the
                    // base URL for resolving relative references.
                    WebView.Source = new HtmlWebViewSource 
                    {
                        Html = VideoNetworks.EmbedVideoCode (Model.LoopVideo.PlayerUrl ?? string.Empty),
                        BaseUrl = Model.LoopVideo.PlayerUrl,
                    };
                }
            } else
            {

                WebView.IsVisible = true;

                WebView.Source = new HtmlWebViewSource 
                {
                    Html = VideoNetworks.EmbedVideoCode (Model.PreviewVideo.PlayerUrl ?? string.Empty),
                    BaseUrl = Model.PreviewVideo.PlayerUrl,
                };
            }

            // Clears every row first so text left from an earlier model of another kind does not
            // linger when UpdateView runs again. Rows a kind does not use stay blank.
            for (int i = 0; i < PreviewExercisePage.NUMBER_OF_LABELS; i++) {
   
                TitleLabels [i].Text = "";
                ValueLabels [i].Text = "";
            }

            // Time uses one row. Durations are given in seconds and shown as minutes and seconds,
            // so a Work of 95 shows "01:35".
            if (Model.Kind == Show.KindEnum.Time) {
                TitleLabels [0].Text = "TIME:";
                ValueLabels [0].Text = Duration.FromSeconds (Model.Work).ToString ("mm:ss", null);

            } else if (Model.Kind == Show.KindEnum.Tabata) {
                TitleLabels [0].Text = "PREP TIME:";
                ValueLabels [0].Text = Duration.FromSeconds (Model.Prepare).ToString ("mm:ss", null);
                TitleLabels [1].Text = "WORK TIME:";
                ValueLabels [1].Text = Duration.FromSeconds (Model.Work).ToString ("mm:ss", null);
                TitleLabels [2].Text = "REST TIME:";
                ValueLabels [2].Text = Duration.FromSeconds (Model.Rest).ToString ("mm:ss", null);
                TitleLabels [3].Text = "SESSIONS:";

                // Concatenating with an empty string turns the number into its text form.
                ValueLabels [3].Text = "" + Model.Sessions;
                TitleLabels [4].Text = "CYCLES:";
                ValueLabels [4].Text = "" + Model.Cycles;

            } else if (Model.Kind == Show.KindEnum.Sets_Reps) {
                TitleLabels [0].Text = "TIME:";
                ValueLabels [0].Text = Duration.FromSeconds (Model.Work).ToString ("mm:ss", null);
                TitleLabels [1].Text = "SETS:";
                ValueLabels [1].Text = "" + Model.Sessions;
                TitleLabels [2].Text = "REPS:";
                ValueLabels [2].Text = "" + Model.Cycles;
                TitleLabels [3].Text = "WEIGHT:";
                ValueLabels [3].Text = Model.Notes;

            }
            // The subtitle and description come from the preview video, not from the exercise
            // itself.
            SubtitleLabel.Text = Model.PreviewVideo.SubTitle;
            DescriptionLabel.Text = Model.PreviewVideo.Description;

        }

    }
}
