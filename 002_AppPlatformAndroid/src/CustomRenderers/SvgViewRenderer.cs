/*
 * Draws a Forms SvgView on Android by having the element render its graphic onto an NGraphics
 * canvas during OnDraw. In the default mode, the graphic is drawn into an off-screen image the
 * size of the view, which is cleared to transparent on each pass and then copied to the screen
 * canvas. In the other mode, the screen canvas is wrapped directly after its matrix is reset to
 * the view's window offset. Border and shadow property changes go to separate hooks, and the
 * assembly attribute registers the renderer for SvgView.
 */
using App.Platform.Android.CustomRenderers;
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Graphics;
using Android.Views;
using NGraphics.Custom.Interfaces;
using NGraphics.Android.Custom;

[assembly: ExportRenderer(typeof(App.Platform.Forms.SvgView), typeof(App.Platform.Android.CustomRenderers.SvgViewRenderer))]

namespace App.Platform.Android.CustomRenderers
{
    public class SvgViewRenderer : FrameRenderer
    {
        /// <summary>
        /// Off-screen target reused across draws; null until the first buffered OnDraw.
        /// </summary>
        protected IImageCanvas backingCanvas;
        /// <summary>
        /// Picks the OnDraw path: true draws through backingCanvas, false draws straight onto the
        /// screen canvas.
        /// </summary>
        protected bool drawUsingBackingCanvas = true; 

        public SvgViewRenderer()
        {

        }

        protected Forms.SvgView SvgView
        {
            get { return (Forms.SvgView)Element; }
        }

        /// <summary>
        /// Overwrites any existing transform with a pure translation. For example, a view at window
        /// position (40,120) gets translate(40,120).
        /// </summary>
        protected void FixAndroidCanvasMatrix(Canvas canvas)
        {
            Matrix matrix = new Matrix();
            int[] xy = new int[2];
            GetLocationInWindow(xy);
            matrix.SetTranslate(xy[0], xy[1]);
            canvas.Matrix = matrix;
        }

        protected void ClearBackingCanvas()
        {
            // Needs backingCanvas set and its image to be a BitmapImage; otherwise the Bitmap
            // access throws.
            var cnv = new Canvas((backingCanvas.GetImage() as BitmapImage).Bitmap);
            // Clear mode sets every pixel to fully transparent, so the previous frame cannot show
            // through.
            cnv.DrawColor(global::Android.Graphics.Color.Transparent, PorterDuff.Mode.Clear);
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);

            if (Element != null)
            {
                if(!drawUsingBackingCanvas)
                {
                    FixAndroidCanvasMatrix(canvas);
                    CanvasCanvas canvasCanvas = new CanvasCanvas(canvas);
                    SvgView.DrawGraphic(canvasCanvas);
                }
                else
                {
                    if(backingCanvas == null || backingCanvas.Size.Width != canvas.Width || backingCanvas.Size.Height != canvas.Height)
                    {
                        // Built again whenever the canvas size changes, at scale 1.
                        backingCanvas = new AndroidPlatform().CreateImageCanvas(new NGraphics.Custom.Models.Size(canvas.Width, canvas.Height), 1, true);
                    }
                    // The buffer is reused between frames, so it must be cleared before redrawing.
                    ClearBackingCanvas();
                    SvgView.DrawGraphic(backingCanvas);
                    // The buffer matches the canvas size, so it is drawn at the origin without
                    // scaling.
                    canvas.DrawBitmap((backingCanvas.GetImage() as BitmapImage).Bitmap, 0, 0, null);
                }
            }
        }

        protected void ApplyShadowSettings()
        {
        }

        protected void ApplyBorderSettings()
        {
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == Forms.SvgView.BorderColorProperty.PropertyName ||
                e.PropertyName == Forms.SvgView.BorderWidthProperty.PropertyName ||
                e.PropertyName == Forms.SvgView.BorderRadiusProperty.PropertyName)
            {
                ApplyBorderSettings();
            }

            if (e.PropertyName == Forms.SvgView.ShadowColorProperty.PropertyName ||
                e.PropertyName == Forms.SvgView.ShadowRadiusProperty.PropertyName ||
                e.PropertyName == Forms.SvgView.ShadowOpacityProperty.PropertyName)
            {
                ApplyShadowSettings();
            }
        }
    }
}
