/*
 * Shows an announcement category as a row with its title and an arrow image. SetupUI builds the
 * row once, and OnModelUpdated refills the label each time the bound model changes.
 */
using App.Platform.Forms;
using App.Platform.Ioc.SimpleAdvancedInjector;
using Member.Base.Api.Models.Serialize.AnnouncementCategory;
using Xamarin.Forms;

namespace Member.Base.Cells
{

    [Provides( typeof( AnnouncementCategoryCell ) )]
    public class AnnouncementCategoryCell : App.Platform.Forms.ViewCell
    {
        public AnnouncementCategoryCell()
        {
        }

        protected override void SetupUI()
        {
            NameLabel = new Label();

            var layout = new StackLayout();
            layout.Children.Add( NameLabel );
            layout.Children.Add( GetArrowImage() );

            View = layout;
        }

        protected override void OnModelUpdated( object model )
        {
            // The model is expected to be an Index; the title fills both the label and the view's
            // StyleId.
            var accessory = model as Index;

            NameLabel.Text = accessory.Title;

            View.StyleId = accessory.Title;
        }
    }
}
