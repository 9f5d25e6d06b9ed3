/*
 * Plays a video inside a relative layout that overlays a WebView, a native VideoView and a centred
 * play button, all hidden at first. Setting Url chooses the path. Vimeo and YouTube links go to
 * the WebView as embed HTML. Any other string goes to the VideoView, and the play button carries
 * that string as its command parameter. Pressing the button starts streaming or file playback.
 * Tapping the video stops it and shows the button again. Autoplay is read only when Url is set, so
 * it must be assigned first.
 */
using System;
using System.Windows.Input;
using App.Platform.Forms.Controls;
using Xamarin.Forms;
using App.Platform.Utils;
using System.Threading.Tasks;

namespace App.Platform.Forms
{
    public class SmartVideoView : Xamarin.Forms.RelativeLayout
    {
        protected WebView WebView = new WebView() { IsVisible = false };
        public VideoView VideoView = new VideoView() { IsVisible = false };
        protected Xamarin.Forms.Button PlayButton = new Xamarin.Forms.Button() { IsVisible = false };
        protected Image NoVideoView = new Image() { IsVisible = false };


        public SmartVideoView()
        {								
            // Both the WebView and the VideoView fill the layout: x and y are 0, and width and
            // height follow the parent.
            this.Children.Add(WebView,
									Xamarin.Forms.Constraint.RelativeToParent((parent) => 
									{
                                       return 0;   
									}),
									Xamarin.Forms.Constraint.RelativeToParent((parent) => 
									{
                                       return 0;   
									}),
									Xamarin.Forms.Constraint.RelativeToParent((parent) => 
									{
                                       return parent.Width;   
									}),
									Xamarin.Forms.Constraint.RelativeToParent((parent) => 
									{
                                       return parent.Height;   
									}));

			this.Children.Add(VideoView,
									Xamarin.Forms.Constraint.RelativeToParent((parent) => 
									{
                                       return 0;   
									}),
									Xamarin.Forms.Constraint.RelativeToParent((parent) => 
									{
                                       return 0;   
									}),
									Xamarin.Forms.Constraint.RelativeToParent((parent) => 
									{
                                       return parent.Width;   
									}),
									Xamarin.Forms.Constraint.RelativeToParent((parent) => 
									{
                                       return parent.Height;   
									}));


			// The button is centred from its requested size; for example, parent width 320 and
			// WidthRequest 60 give x = 160 - 30 = 130. Null width and height constraints let it
			// keep its own size.
			this.Children.Add(PlayButton,
									Xamarin.Forms.Constraint.RelativeToParent((parent) => 
									{
                                       return parent.Width * 0.5 - PlayButton.WidthRequest * 0.5;   
									}),
									Xamarin.Forms.Constraint.RelativeToParent((parent) => 
									{
                                       return parent.Height * 0.5 - PlayButton.HeightRequest * 0.5;   
									}),
									null,
									null);

            // The command's async lambda means Execute returns before playback has started.
            PlayButton.Command = new Command (async (arg) =>
			{									
				await this.OnPlayButtonClicked(arg);
			});

			// The lambda reads VideoViewClickCommand only when a tap happens, so the assignment
			// below, or any later replacement, still takes effect.
			this.VideoView.GestureRecognizers.Add (new TapGestureRecognizer () { Command = new Command (arg => this.VideoViewClickCommand.Execute (arg)) });

			this.VideoViewClickCommand = new Command (async (arg) => 
			{
				await this.OnStopButtonClicked(arg);
			});
        }

        public bool Autoplay { get; set; }

        public string Url 
        {
            // The property has no getter; each assignment reconfigures the views immediately.
            set { ConfigureView (value); }
        }

        public ICommand VideoViewClickCommand { get; set; }

        protected void ConfigureView (string url)
        {
			// A null or empty URL leaves the current source and visibility unchanged.
			if (string.IsNullOrEmpty (url))
			{				
				return;
			}

            // This is a plain substring test, so "youtube.com/" anywhere in the string selects the
            // embedded web player.
            if (url.Contains ("vimeo.com/") || url.Contains ("youtube.com/"))
            {                
                // VideoNetworks builds the embed HTML, and the original URL becomes the base for
                // resolving relative references in it.
                WebView.Source = new HtmlWebViewSource()
                {
                    Html = VideoNetworks.EmbedVideoCode(url ?? string.Empty),
                    BaseUrl = url
                };
                this.WebView.IsVisible = true;
                this.VideoView.IsVisible = false;
                this.PlayButton.IsVisible = false;                
            }
            else
            {
                this.WebView.IsVisible = false;
                this.VideoView.IsVisible = true;
                this.PlayButton.IsVisible = true;
                // The stored parameter is what a tap passes to OnPlayButtonClicked as its
                // argument.
                this.PlayButton.CommandParameter = url;
                if (this.Autoplay)
                {
                    // Autoplay runs the same command as a tap, so the button is hidden and
                    // playback starts at once.
                    this.PlayButton.Command.Execute(this.PlayButton.CommandParameter);
                }
            }
        }


        protected async Task OnPlayButtonClicked(object argument)
        {			  
            var url = argument as string;
			// The button hides before playback is awaited, so it cannot be pressed again while the
			// video starts.
			this.PlayButton.IsVisible = false;

            // http and https URLs stream; every other string is treated as a local file path.
            if (url.StartsWith("http"))
            {				
                await this.VideoView.PlayAsync(url);
            }
            else
            {                
                await this.VideoView.PlayFileAsync(url);                
            }
        }

        protected async Task OnStopButtonClicked (object argument)
        {            
            // The button reappears before the stop call is awaited.
            this.PlayButton.IsVisible = true;
            await this.VideoView.StopAsync ();
        }
   
        public async Task ResumeNonWebViewPlayer()
        {
			// The native player is shown even if the last Url selected the WebView, and it resumes
			// without showing the play button.
			this.WebView.IsVisible = false;
            this.PlayButton.IsVisible = false;
            this.VideoView.IsVisible = true;
            await this.VideoView.ResumeAsync ();
		}
    }
}
