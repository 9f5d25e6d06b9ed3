/*
 * Describes how a screen element should look as a set of nullable, serializable values, where null
 * means "not set". Merge layers one style over another field by field, and Apply pushes the set
 * values onto a Xamarin.Forms element. Apply runs a series of independent runtime type checks, so
 * one element can receive several blocks in turn. Image names are routed by their text: SVG names
 * go through injected providers, PNG resources are materialized asynchronously and cached in a
 * static dictionary shared by all instances, and an empty string clears an image. Equals compares
 * the serialized values field by field.
 */
namespace App.Platform.Forms.FSS
{
  using System;
  using System.Collections.Generic;
  using System.Runtime.Serialization;
  using System.Threading.Tasks;
  using XLabs.Forms.Controls;
  using XLabs.Ioc;
  using Xamarin.Forms;
  using Resources;
  using Renderers;
  using Controls;
  using Pages;

  [DataContract]
  public class Style
  {
    /// <summary>
    /// The key is the Image resource name. Entries are written only on the main thread, after a PNG
    /// resource has been materialized. Later Apply calls that use the same name then reuse the
    /// stored ImageSource and skip materializing it again.
    /// </summary>
    protected static Dictionary<string, ImageSource> imageSources = new Dictionary<string, ImageSource>();

    public Style()
    {
    }

    /// <summary>
    /// Every serialized property is nullable or a reference type. Merge and Apply both treat null
    /// as "leave the other value alone", so a property that is never set has no effect on either
    /// method.
    /// </summary>
    [DataMember]
    public Color? BackgroundColor { get; set; }

    [DataMember]
    public Color? TextColor { get; set; }

    [DataMember]
    public Color? PlaceholderTextColor { get; set; }

    [DataMember]
    public Color? BarTextColor { get; set; }

    [DataMember]
    public string BackgroundImage { get; set; }

    [DataMember]
    public string BarBackgroundImage { get; set; }

    [DataMember]
    public string Image { get; set; }

    [DataMember]
    public Thickness? Padding { get; set; }

    [DataMember]
    public Thickness? Margin { get; set; }

    [DataMember]
    public int? RowHeight { get; set; }

    [DataMember]
    public string FontFamily { get; set; }

    [DataMember]
    public double? FontSize { get; set; }

    [DataMember]
    public LineBreakMode? LineBreakMode { get; set; }

    [DataMember]
    public double? WidthRequest { get; set; }

    [DataMember]
    public double? HeightRequest { get; set; }

    [DataMember]
    public LayoutOptions? VerticalOptions { get; set; }

    [DataMember]
    public LayoutOptions? HorizontalOptions { get; set; }

    [DataMember]
    public double? Spacing { get; set; }

    [DataMember]
    public Color? SeparatorColor { get; set; }

    [DataMember]
    public SeparatorVisibility? SeparatorVisibility { get; set; }

    [DataMember]
    public StackOrientation? Orientation { get; set; }

    [DataMember]
    public Color? BorderColor { get; set; }

    [DataMember]
    public int? BorderRadius { get; set; }

    [DataMember]
    public double? BorderWidth { get; set; }

    [DataMember]
    public TextAlignment? XAlign { get; set; }

    [DataMember]
    public TextAlignment? YAlign { get; set; }

    [DataMember]
    public double? Height { get; set; }

    [DataMember]
    public Aspect? Aspect { get; set; }

    [DataMember]
    public Aspect? BackgroundImageAspect { get; set; }

    [DataMember]
    public Thickness? ImagePadding { get; set; }

    [DataMember]
    public Thickness? BackgroundImagePadding { get; set; }

    [DataMember]
    public Color? ShadowColor { get; set; }

    [DataMember]
    public double? ShadowRadius { get; set; }

    [DataMember]
    public double? ShadowOpacity { get; set; }

    [DataMember]
    public Color? TintColor { get; set; }

    [DataMember]
    public bool? IsVisible { get; set; }

    [DataMember]
    public double? BlurRadius { get; set; }

    [DataMember]
    public double? Opacity { get; set; }

    [DataMember]
    public ScaleMode? ImageScaleMode { get; set; }

    /// <summary>
    /// Score is not a DataMember, so serialization skips it. Only code in the same assembly can set
    /// it, and neither Merge nor Equals reads it.
    /// </summary>
    public long Score { get; internal set; }

    // Merges this and another style, with the other style
    // taking priority over this style's properties
    public Style Merge(Style other)
    {
      // A new instance is built, so neither this style nor other is changed. For each property,
      // other wins whenever its value is non-null. For example, if this.TextColor is Red and
      // other.TextColor is null, the result is Red; if other.TextColor is Blue, the result is
      // Blue. An empty string is non-null, so an empty Image in other overrides a real one, and
      // Apply treats that empty string as "clear the image".
      var result = new Style();

      result.BackgroundColor = other.BackgroundColor ?? BackgroundColor;
      result.TextColor = other.TextColor ?? TextColor;
      result.PlaceholderTextColor = other.PlaceholderTextColor ?? PlaceholderTextColor;
      result.BackgroundImage = other.BackgroundImage ?? BackgroundImage;
      result.Image = other.Image ?? Image;
      result.Padding = other.Padding ?? Padding;
      result.Margin = other.Margin ?? Margin;
      result.RowHeight = other.RowHeight ?? RowHeight;
      result.FontFamily = other.FontFamily ?? FontFamily;
      result.FontSize = other.FontSize ?? FontSize;
      result.LineBreakMode = other.LineBreakMode ?? LineBreakMode;
      result.WidthRequest = other.WidthRequest ?? WidthRequest;
      result.HeightRequest = other.HeightRequest ?? HeightRequest;
      result.BarBackgroundImage = other.BarBackgroundImage ?? BarBackgroundImage;
      result.BarTextColor = other.BarTextColor ?? BarTextColor;
      result.VerticalOptions = other.VerticalOptions ?? VerticalOptions;
      result.HorizontalOptions = other.HorizontalOptions ?? HorizontalOptions;
      result.Spacing = other.Spacing ?? Spacing;
      result.SeparatorColor = other.SeparatorColor ?? SeparatorColor;
      result.SeparatorVisibility = other.SeparatorVisibility ?? SeparatorVisibility;
      result.Orientation = other.Orientation ?? Orientation;
      result.BorderColor = other.BorderColor ?? BorderColor;
      result.BorderRadius = other.BorderRadius ?? BorderRadius;
      result.BorderWidth = other.BorderWidth ?? BorderWidth;
      result.XAlign = other.XAlign ?? XAlign;
      result.YAlign = other.YAlign ?? YAlign;
      result.Height = other.Height ?? Height;
      result.Aspect = other.Aspect ?? Aspect;
      result.BackgroundImageAspect = other.BackgroundImageAspect ?? BackgroundImageAspect;
      result.ImagePadding = other.ImagePadding ?? ImagePadding;
      result.BackgroundImagePadding = other.BackgroundImagePadding ?? BackgroundImagePadding;
      result.ShadowColor = other.ShadowColor ?? ShadowColor;
      result.ShadowRadius = other.ShadowRadius ?? ShadowRadius;
      result.ShadowOpacity = other.ShadowOpacity ?? ShadowOpacity;
      result.TintColor = other.TintColor ?? TintColor;
      result.IsVisible = other.IsVisible ?? IsVisible;
      result.BlurRadius = other.BlurRadius ?? BlurRadius;
      result.Opacity = other.Opacity ?? Opacity;
      result.ImageScaleMode = other.ImageScaleMode ?? ImageScaleMode;

      return result;
    }

    // Applies the style to the element
    public void Apply(Element element)
    {
      // Each type test is its own if, not an else-if, so every block that matches runs in source
      // order. A Label, for example, passes through the Label block, then the View block, then the
      // VisualElement block, which writes BackgroundColor a second time with the same value.
      if (element is Layout)
      {
        var layout = element as Layout;
        layout.Padding = Padding ?? layout.Padding;
      }

      if (element is StackLayout)
      {
        var layout = element as StackLayout;
        layout.Spacing = Spacing ?? layout.Spacing;
        layout.Orientation = Orientation ?? layout.Orientation;
      }

      // RowHeight and the separator settings reach only Xamarin.Forms list views. The
      // Controls.ListView block below sets only Padding.
      if (element is Xamarin.Forms.ListView)
      {
        var listView = element as Xamarin.Forms.ListView;
        listView.RowHeight = RowHeight ?? listView.RowHeight;
        listView.SeparatorColor = SeparatorColor ?? listView.SeparatorColor;
        listView.SeparatorVisibility = SeparatorVisibility ?? listView.SeparatorVisibility;
      }

      if (element is Controls.ListView)
      {
        var listView = element as Controls.ListView;
        listView.Padding = Padding ?? listView.Padding;
      }

      // The custom TableView takes RowHeight, SeparatorVisibility and Padding. SeparatorColor is
      // not applied here.
      if (element is Controls.TableView)
      {
        var tableView = (element as Controls.TableView);
        tableView.RowHeight = RowHeight ?? tableView.RowHeight;
        tableView.SeparatorVisibility = SeparatorVisibility ?? tableView.SeparatorVisibility;
        tableView.Padding = Padding ?? tableView.Padding;
      }

      if (element is Label)
      {
        var label = (element as Label);
        label.FontFamily = FontFamily ?? label.FontFamily;
        label.FontSize = FontSize ?? label.FontSize;
        label.TextColor = TextColor ?? label.TextColor;
        label.LineBreakMode = LineBreakMode ?? label.LineBreakMode;
        label.BackgroundColor = BackgroundColor ?? label.BackgroundColor;
        label.HorizontalTextAlignment = XAlign ?? label.HorizontalTextAlignment;
        label.VerticalTextAlignment = YAlign ?? label.VerticalTextAlignment;
      }

      if (element is Button)
      {
        var button = element as Button;

        button.BorderColor = BorderColor ?? button.BorderColor;
        button.BorderRadius = BorderRadius ?? button.BorderRadius;
        button.BorderWidth = BorderWidth ?? button.BorderWidth;

        button.FontFamily = FontFamily ?? button.FontFamily;
        button.FontSize = FontSize ?? button.FontSize;
        button.TextColor = TextColor ?? button.TextColor;
        button.BackgroundColor = BackgroundColor ?? button.BackgroundColor;

        // Only image names without ".svg" are assigned to Button.Image. SVG names fall through to
        // the VisualElement block further down, which draws them as icons through
        // ImageProperty<IIcon>.
        if (Image != null && !Image.Contains(".svg"))
        {
          button.Image = Image;
        }
      }

      if (element is SvgView)
      {
        var svgView = element as SvgView;
        svgView.BorderColor = BorderColor ?? svgView.BorderColor;
        svgView.BorderRadius = BorderRadius ?? svgView.BorderRadius;
        svgView.BorderWidth = BorderWidth ?? svgView.BorderWidth;
        svgView.ShadowColor = ShadowColor ?? svgView.ShadowColor;
        svgView.ShadowOpacity = ShadowOpacity ?? svgView.ShadowOpacity;
        svgView.ShadowRadius = ShadowRadius ?? svgView.ShadowRadius;
        svgView.TintColor = TintColor ?? svgView.TintColor;

        // A null Image is replaced by an empty string so that Contains does not throw. Only SVG
        // names are loaded through the resolved ISvgImageProvider.
        if ((Image ?? string.Empty).Contains(".svg"))
        {
          svgView.Source = Resolver.Resolve<ISvgImageProvider>().LoadSvgFromResource(Image);
        }

        // An empty string clears the SVG source, while a null Image leaves the current source in
        // place. This is how a merged style can remove an icon.
        if (Image == string.Empty)
        {
          svgView.Source = null;
        }
      }

      if (element is BlurredFrame)
      {
        var blurredFrame = element as BlurredFrame;
        blurredFrame.BorderColor = BorderColor ?? blurredFrame.BorderColor;
        blurredFrame.BorderRadius = BorderRadius ?? blurredFrame.BorderRadius;
        blurredFrame.BorderWidth = BorderWidth ?? blurredFrame.BorderWidth;
        blurredFrame.BlurRadius = BlurRadius ?? blurredFrame.BlurRadius;
      }

      if (element is ViewCell)
      {
        var viewCell = element as ViewCell;
        viewCell.Height = Height ?? viewCell.Height;
      }

      if (element is Pages.NavigationPage)
      {
        var navPage = element as Pages.NavigationPage;

        navPage.FontFamily = FontFamily ?? navPage.FontFamily;
        navPage.FontSize = FontSize ?? navPage.FontSize;
        navPage.BarBackgroundImage = BarBackgroundImage ?? navPage.BarBackgroundImage;
        navPage.BarTextColor = BarTextColor ?? navPage.BarTextColor;
        // The single Image property means something different depending on the element type. It is
        // the menu icon on this NavigationPage, the page icon on ContentPage, and the button image
        // or icon on other types.
        navPage.MenuIcon = Image ?? navPage.MenuIcon;
        navPage.TextColor = TextColor ?? navPage.TextColor;
      }

      if (element is Pages.ContentPage)
      {
        var contentPage = element as Pages.ContentPage;
        contentPage.PageIcon = Image ?? contentPage.PageIcon;
      }

      if (element is View)
      {
        var view = element as View;
        view.HorizontalOptions = HorizontalOptions ?? view.HorizontalOptions;
        view.VerticalOptions = VerticalOptions ?? view.VerticalOptions;
        view.Opacity = Opacity ?? view.Opacity;
        view.Margin = Margin ?? view.Margin;

        // Visibility is changed only when the style sets it explicitly. An unset IsVisible never
        // shows or hides a view.
        if (IsVisible.HasValue)
        {
          view.IsVisible = IsVisible.Value;
        }
      }

      // The application assembly and the resource materializer are resolved on every Apply to an
      // Image, before the method decides whether it needs them.
      if (element is Xamarin.Forms.Image)
      {
        var image = element as Xamarin.Forms.Image;
        var assembly = Resolver.Resolve<App.Platform.Forms.AppDomain>().AppAssembly;
        var materializer = Resolver.Resolve<IResourceMaterializer>();

        image.Aspect = Aspect ?? image.Aspect;

        // All three conditions must hold to take the PNG path: a non-empty name, a resource with
        // that name in the application assembly, and a name ending in ".png". Any other name goes
        // to the else branch.
        if (!string.IsNullOrEmpty(Image) && materializer.ContainsResource(Image, assembly) && Image.EndsWith(".png"))
        {
          // On a cache hit, the source is assigned at once, inside this Apply call.
          if (imageSources.ContainsKey(Image))
          {
            image.Source = imageSources[Image];
          }
          else
          {
            // On a cache miss, Apply returns before the image has a source. The continuation acts
            // only on RanToCompletion, so a faulted or cancelled materialization leaves the image
            // unchanged. If two Apply calls for the same name start before either finishes, both
            // materialize the resource and the last one to finish writes the cache.
            materializer.MaterializeResourceAsync(Image, assembly).ContinueWith(result =>
            {
              if (result.Status == TaskStatus.RanToCompletion)
              {
                // Source, Aspect and the cache are all updated on the main thread. Aspect is set
                // again after Source because the continuation may run long after the synchronous
                // assignment above.
                Device.BeginInvokeOnMainThread(() =>
                {
                  image.Source = ImageSource.FromFile(result.Result);
                  image.Aspect = Aspect ?? image.Aspect;
                  imageSources[Image] = image.Source;
                });
              }
            });
          }
        }
        else
        {
          // When Image is null, the current source is kept. Otherwise the string is converted to
          // an ImageSource through the Xamarin.Forms implicit conversion from string. This covers
          // empty names, SVG names and resources that are not PNGs.
          image.Source = Image ?? image.Source;
        }
      }

      if (element is ExtendedSwitch)
      {
        var extendedSwitch = element as ExtendedSwitch;
        extendedSwitch.TintColor = TintColor ?? extendedSwitch.TintColor;
      }

      if (element is Controls.CircleImage)
      {
        var circleImage = element as Controls.CircleImage;
        circleImage.ShadowColor = ShadowColor ?? circleImage.ShadowColor;
        circleImage.ShadowRadius = ShadowRadius ?? circleImage.ShadowRadius;
        circleImage.ShadowOpacity = ShadowOpacity ?? circleImage.ShadowOpacity;
        circleImage.BorderColor = BorderColor ?? circleImage.BorderColor;
        circleImage.BorderWidth = BorderWidth ?? circleImage.BorderWidth;
      }

      // The extended stack layout gets shadow and border values. Its Padding, Spacing and
      // Orientation were already set by the Layout and StackLayout blocks if it derives from those
      // types.
      if (element is ExtendedStackLayout)
      {
        var stackLayout = element as ExtendedStackLayout;
        stackLayout.ShadowColor = ShadowColor ?? stackLayout.ShadowColor;
        stackLayout.ShadowRadius = ShadowRadius ?? stackLayout.ShadowRadius;
        stackLayout.ShadowOpacity = ShadowOpacity ?? stackLayout.ShadowOpacity;
        stackLayout.BorderColor = BorderColor ?? stackLayout.BorderColor;
        stackLayout.BorderWidth = BorderWidth ?? stackLayout.BorderWidth;
        stackLayout.BorderRadius = BorderRadius ?? stackLayout.BorderRadius;
      }

      if (element is VisualElement)
      {
        var visualElement = element as VisualElement;
        visualElement.BackgroundColor = BackgroundColor ?? visualElement.BackgroundColor;
        // A set WidthRequest or HeightRequest is copied into the matching minimum as well. For
        // example, WidthRequest = 100 gives both WidthRequest and MinimumWidthRequest a value of
        // 100.
        visualElement.WidthRequest = WidthRequest ?? visualElement.WidthRequest;

        // Since iOS always expands the requested width and height to
        // fit content, we need to force the count.
        visualElement.MinimumWidthRequest = WidthRequest ?? visualElement.MinimumWidthRequest;

        visualElement.HeightRequest = HeightRequest ?? visualElement.HeightRequest;
        visualElement.MinimumHeightRequest = HeightRequest ?? visualElement.MinimumHeightRequest;

        // A background image name is routed by its text. SVG names are drawn through
        // ImageProperty<IBackground>, using Fill and Linear when the style gives no aspect or
        // scale mode. Any other name is set directly only on pages. An empty string does not
        // contain ".svg", so it takes the else path: a page receives the empty string, and Reset
        // removes any drawn background.
        if (BackgroundImage != null)
        {
          // SvgCachedViews display the image as a background image
          // Views are covered in the next block as icons
          if (BackgroundImage.Contains(".svg"))
          {
            Resolver.Resolve<ImageProperty<IBackground>>().Apply(visualElement, BackgroundImageAspect ?? Xamarin.Forms.Aspect.Fill, ImageScaleMode ?? ScaleMode.Linear, BackgroundImage, BackgroundImagePadding, TintColor);
          }
          else
          {
            if (element is Page)
            {
              (element as Page).BackgroundImage = BackgroundImage;
            }

            if (BackgroundImage == string.Empty)
            {
              Resolver.Resolve<ImageProperty<IBackground>>().Reset(visualElement);
            }
          }
        }

        // Only SVG icons and the empty-string reset are handled here. A non-empty name without
        // ".svg" is left to the type-specific blocks above.
        if (Image != null)
        {
          if (Image.Contains(".svg"))
          {
            // Icons default to AspectFit rather than the Fill used for backgrounds. They take the
            // same tint color that is passed for backgrounds.
            Resolver.Resolve<ImageProperty<IIcon>>().Apply(visualElement, Aspect ?? Xamarin.Forms.Aspect.AspectFit, ImageScaleMode ?? ScaleMode.Linear, Image, ImagePadding, TintColor);
          }

          if (Image == string.Empty)
          {
            Resolver.Resolve<ImageProperty<IIcon>>().Reset(visualElement);
          }
        }
      }

      // Entry receives only TextColor here. Placeholder color is set in the ExtendedEntry block
      // below.
      if (element is Entry)
      {
        var entry = element as Entry;
        entry.TextColor = TextColor ?? entry.TextColor;
      }

      // The editor with a placeholder takes both text and placeholder colors, along with the font
      // family and size.
      if (element is EditorWithPlaceholder)
      {
        var editor = element as EditorWithPlaceholder;
        editor.TextColor = TextColor ?? editor.TextColor;
        editor.PlaceholderTextColor = PlaceholderTextColor ?? editor.PlaceholderTextColor;
        editor.FontFamily = FontFamily ?? editor.FontFamily;
        editor.FontSize = FontSize ?? editor.FontSize;
      }

      if (element is Controls.ExtendedEntry)
      {
        var entry = element as Controls.ExtendedEntry;
        entry.PlaceholderTextColor = PlaceholderTextColor ?? entry.PlaceholderTextColor;
      }

      // The activity indicator has no text, so the style's TextColor becomes its spinner Color.
      if (element is ActivityIndicator)
      {
        var indicator = element as ActivityIndicator;
        indicator.Color = TextColor ?? indicator.Color;
      }

      // Both embedded pickers take only TextColor. Their font and background come from the View
      // and VisualElement blocks when those types match.
      if (element is EmbeddedDatePicker)
      {
        var picker = element as EmbeddedDatePicker;
        picker.TextColor = TextColor ?? picker.TextColor;
      }

      if (element is EmbeddedTimePicker)
      {
        var picker = element as EmbeddedTimePicker;
        picker.TextColor = TextColor ?? picker.TextColor;
      }
    }

    /// <summary>
    /// Determines whether the specified object is equal to the current object.
    /// </summary>
    /// <param name="obj">The object to compare with the current object.</param>
    /// <returns>
    ///   <c>true</c> if the specified object is equal to the current object; otherwise, <c>false</c>.
    /// </returns>
    public override bool Equals(object obj)
    {
      // Equality is by value across all serialized properties. Nullable values compare equal when
      // both are null or both hold equal values, and strings use value equality. For example, two
      // freshly constructed styles are equal, and setting FontSize = 12 on just one of them makes
      // them unequal.
      if (obj == null || !(obj is Style))
      {
        return false;
      }

      var style = obj as Style;

      return
          style.BackgroundColor.Equals(BackgroundColor) &&
          style.TextColor.Equals(TextColor) &&
          style.PlaceholderTextColor.Equals(PlaceholderTextColor) &&
          style.Margin.Equals(Margin) &&
          style.BackgroundImage == BackgroundImage &&
          style.Image == Image &&
          style.Padding.Equals(Padding) &&
          style.RowHeight.Equals(RowHeight) &&
          style.FontFamily == FontFamily &&
          style.FontSize.Equals(FontSize) &&
          style.LineBreakMode.Equals(LineBreakMode) &&
          style.WidthRequest.Equals(WidthRequest) &&
          style.HeightRequest.Equals(HeightRequest) &&
          style.BarBackgroundImage == BarBackgroundImage &&
          style.BarTextColor.Equals(BarTextColor) &&
          style.VerticalOptions.Equals(VerticalOptions) &&
          style.HorizontalOptions.Equals(HorizontalOptions) &&
          style.Spacing.Equals(Spacing) &&
          style.SeparatorColor.Equals(SeparatorColor) &&
          style.SeparatorVisibility.Equals(SeparatorVisibility) &&
          style.Orientation.Equals(Orientation) &&
          style.BorderColor.Equals(BorderColor) &&
          style.BorderRadius.Equals(BorderRadius) &&
          style.BorderWidth.Equals(BorderWidth) &&
          style.XAlign.Equals(XAlign) &&
          style.YAlign.Equals(YAlign) &&
          style.Height.Equals(Height) &&
          style.Aspect.Equals(Aspect) &&
          style.BackgroundImageAspect.Equals(BackgroundImageAspect) &&
          style.ImagePadding.Equals(ImagePadding) &&
          style.BackgroundImagePadding.Equals(BackgroundImagePadding) &&
          style.ShadowColor.Equals(ShadowColor) &&
          style.ShadowRadius.Equals(ShadowRadius) &&
          style.ShadowOpacity.Equals(ShadowOpacity) &&
          style.TintColor.Equals(TintColor) &&
          style.IsVisible.Equals(IsVisible) &&
          style.BlurRadius.Equals(BlurRadius) &&
          style.Opacity.Equals(Opacity) &&
          style.ImageScaleMode.Equals(ImageScaleMode);
    }

    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns>
    /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
    /// </returns>
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
  }
}
