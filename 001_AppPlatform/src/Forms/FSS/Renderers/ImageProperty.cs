/*
 * Keeps, per element Id, the SVG image name an element should show and renders it through the
 * resolved ISvgImageProvider whenever the element's size or properties change. Apply records the
 * name and hooks three element events to SetImage. SetImage picks a size, asks the provider for a
 * native image and hands it to the subclass through SetImageToNativeElement. Reset forgets the
 * name, so later events stop rendering, and has the subclass clear the native image.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using XLabs.Ioc;

namespace App.Platform.Forms.FSS.Renderers
{
	public abstract class ImageProperty<TProperty> {

		protected Dictionary<Guid, string> svgImageMap = new Dictionary<Guid, string>();
		protected Dictionary<Guid, string> currentSvgDescriptors = new Dictionary<Guid, string>();

		protected ISvgImageProvider svgImageProvider {
			get {
				return Resolver.Resolve<ISvgImageProvider>();
			}
		}

		public void Apply(VisualElement element, Xamarin.Forms.Aspect aspect, ScaleMode scaleMode, string image, Thickness? padding = null, Xamarin.Forms.Color? tintColor = null) {
			svgImageMap[element.Id] = image;
			element.MeasureInvalidated += (sender, e) => SetImage(sender as VisualElement, aspect, scaleMode, padding, tintColor);
			element.PropertyChanged += (sender, e) => SetImage(sender as VisualElement, aspect, scaleMode, padding, tintColor);
			element.SizeChanged += (sender, e) => SetImage(sender as VisualElement, aspect, scaleMode, padding, tintColor);
			SetImage(element, aspect, scaleMode, padding, tintColor);
		}

		public void Reset(VisualElement element) {
			// The hooked event handlers stay attached; once the map entry is gone, SetImage
			// returns early on each of them.
			if (svgImageMap.ContainsKey(element.Id)) {
				svgImageMap.Remove(element.Id);
				ClearImageFromNativeElement(element);
			}
		}

		protected abstract BindableProperty RendererProperty { get; }

		protected object GetRenderer(VisualElement element) {
			return element.GetValue(RendererProperty);
		}

		protected void SetImage(VisualElement element, Xamarin.Forms.Aspect aspect, ScaleMode scaleMode, Thickness? padding = null, Xamarin.Forms.Color? tintColor = null) {
			var size = new Size(element.Width, element.Height);
			// Explicit size requests take over only when both are non-negative; Xamarin.Forms uses
			// -1 for an unset request.
			if (element.WidthRequest >= 0 && element.HeightRequest >= 0) {
				size = new Size(element.WidthRequest, element.HeightRequest);
			}

			// With no usable size, for instance before the first layout, nothing is rendered; a
			// later SizeChanged event retries.
			if (size.Width <= 0 || size.Height <= 0) {
				return;
			}

			string image = null;
			if (!svgImageMap.TryGetValue(element.Id, out image)) {
				return;
			}
			SetImageToNativeElement(element, svgImageProvider.Render(image, aspect, scaleMode, size, padding != null ? padding.Value : default(Thickness), tintColor));
		}

		protected void OnImageChanged(VisualElement element, string imageDescription, Action process) {
			string currentDescriptor = null;
			// Runs process only when the description differs from the last one recorded for this
			// element, so a repeated identical description is skipped.
			if (currentSvgDescriptors.TryGetValue(element.Id, out currentDescriptor) && currentDescriptor == imageDescription) {
				return;
			}
			currentSvgDescriptors[element.Id] = imageDescription;
			process();
		}

		protected abstract void SetImageToNativeElement(VisualElement element, object nativeImage);
		protected abstract void ClearImageFromNativeElement(VisualElement element);
	}
}
