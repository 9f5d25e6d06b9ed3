/*
 * Turns Vimeo and YouTube page addresses into embeddable player addresses or full HTML pages. Both
 * methods take the video id from the url's text: the part after the last '/' for Vimeo and after
 * the last '=' for YouTube. Vimeo is tested first, so a url containing both hosts ends up treated
 * as YouTube. EmbedVideoCode fills the id into one of the two templates and can add iframe width
 * and height attributes.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace App.Platform.Utils {
	public class VideoNetworks
	{

        public const string AutoplayJS = @"
//                var video = document.getElementsByTagName('video')[0];
//                if (video) {
//                  video.play();
//                } else {
//                  var d = document;
//                  setTimeout(function() {
//                      if (d.getElementsByTagName('video').length == 0) {
//                          var b = d.getElementsByTagName('button')[2];
//                          if (b) { b.click() };
//                      }
//                  }, 1000);
//                }
        ";

		/// <summary>
		/// ___VIDEO_ID___ is the only placeholder; EmbedVideoCode replaces it with the extracted
		/// id.
		/// </summary>
		public const string YoutubeEmbedTemplate = @"
            <!DOCTYPE html>
            <html>
                <head>
                    <style type=""text/css"">
                        html { position: relative; width: 100%; height: 100%; padding: 0; margin: 0; }
                        body { position: relative; width: 100%; height: 100%; padding: 0; margin: 0; }
                        iframe { position: relative; width: 100%; height: 100%; padding: 0; margin: 0; }
                    </style>
                    <meta name=""viewport"" content=""user-scalable=no"" />
                </head>

                <body>
                    <iframe src=""http://www.youtube.com/embed/___VIDEO_ID___"" class=""youtube-player"" type=""text/html"" frameborder=""0"" webkitAllowFullScreen mozallowfullscreen allowFullScreen>
                    </iframe>
                </body>
            </html>
        ";

		/// <summary>
		/// Unlike the YouTube template, this player address carries autoplay=1.
		/// </summary>
		public const string VimeoEmbedTemplate = @"
            <!DOCTYPE html>
            <html>
                <head>
                    <style type=""text/css"">
                        html { position: relative; width: 100%; height: 100%; padding: 0; margin: 0; }
                        body { position: relative; width: 100%; height: 100%; padding: 0; margin: 0; }
                        iframe { position: relative; width: 100%; height: 100%; padding: 0; margin: 0; }
                    </style>
                    <meta name=""viewport"" content=""user-scalable=no"" />
                </head>

                <body>
                    <iframe src=""http://player.vimeo.com/video/___VIDEO_ID___?autoplay=1"" class=""vimeo-player"" type=""text/html"" frameborder=""0"" webkitAllowFullScreen mozallowfullscreen allowFullScreen>
                    </iframe>
                </body>
            </html>
        ";

        public static string ConvertVideoUrlToPlayer(string url) {

            // A Vimeo url ending in "/123" gives the id "123", and a YouTube url ending in "v=abc"
            // gives "abc"; both player addresses built here carry autoplay=0.
            if (url.Contains ("vimeo.com/")) {
                url = string.Format ("http://player.vimeo.com/video/{0}?autoplay=0", url.Split ('/').Last ());
            }
            if (url.Contains ("youtube.com/")) {
                url = string.Format ("http://www.youtube.com/embed/{0}?autoplay=0", url.Split ('=').Last ());
            }
            return url;
        }

		public static string EmbedVideoCode(string url, float? width = null, float? height = null) {
			var code = string.Empty;
			// A url naming neither host leaves code empty, and the width and height replacement
			// below then finds nothing to change.
			if (url.Contains ("vimeo.com/")) {
				code = VimeoEmbedTemplate.Replace ("___VIDEO_ID___", url.Split ('/').Last ());
			}
			if (url.Contains ("youtube.com/")) {
				code = YoutubeEmbedTemplate.Replace ("___VIDEO_ID___", url.Split ('=').Last ());
			}

			// Sizing is added only when both width and height are given; -1 for both means 100%,
			// and any other pair is written as numbers, e.g. 320 and 180 give width="320"
			// height="180".
			if (width != null && height != null) {
				if (width == -1 && height == -1) {
					code = code.Replace("<iframe", string.Format("<iframe width=\"100%\" height=\"100%\""));
				} else {
					code = code.Replace("<iframe", string.Format("<iframe width=\"{0}\" height=\"{1}\"", width, height));
				}
			}
			return code;
		}

	}
}
