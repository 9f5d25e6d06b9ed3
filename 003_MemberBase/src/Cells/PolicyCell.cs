/*
 * Builds a list cell that shows one text label holding a policy's name. The label is created in
 * the constructor and nested inside two stack layouts. Whenever the cell's model changes,
 * OnModelUpdated copies the model's Name into the label.
 */
using App.Platform.Forms;
using Member.Base.Api.Models.Serialize.Announcement;
using Xamarin.Forms;
using App.Platform.Ioc;

namespace Member.Base.Cells
{
    [App.Platform.Ioc.SimpleAdvancedInjector.Provides(typeof(PolicyCell))]
    public class PolicyCell : App.Platform.Forms.ViewCell
    {
        public PolicyCell()
        {
            TextLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            // The label sits in an inner StackLayout wrapped by an outer one.
            View = new StackLayout
            {
                Children =
                {
                    new StackLayout
                    {
                        Children =
                        {
                            TextLabel
                        }
                    }
                }
            };
        }

        public Label TextLabel{ get; set; }

        protected override void OnModelUpdated(object model)
        {
            // The model must be an Index: the as-cast yields null for any other type, and then
            // reading Name throws.
            TextLabel.Text = (model as Index).Name;
        }
    }
}
