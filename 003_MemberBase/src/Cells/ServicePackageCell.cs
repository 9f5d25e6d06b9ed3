/*
 * Shows a purchasable service package as a list row, with the name on the left and a fixed-width
 * price column on the right. Positions come from RelativeLayout constraints, so they are worked
 * out again from the parent's size on each layout pass.
 */
namespace Member.Base.Cells
{
    using System;
    using App.Platform.Forms;
    using App.Platform.Ioc.SimpleAdvancedInjector;
    using Xamarin.Forms;
    using Member.Base.Api.Models.Serialize.ServicePackage;

    [Provides(typeof(ServicePackageCell))]
    public class ServicePackageCell : App.Platform.Forms.ViewCell
    {
        public ServicePackageCell()
        {
        }

        public Label PriceLabel { get; set; }
        public StackLayout NameStackLayout { get; set; }
        public StackLayout PriceStackLayout { get; set; }

        protected override void SetupUI()
        {
            NameLabel = new Label { ClassId = "Name" };
            PriceLabel = new Label { ClassId = "Price" };

            NameStackLayout = new StackLayout { ClassId = "Name", Children = { NameLabel } };
            PriceStackLayout = new StackLayout { ClassId = "Price", Children = { PriceLabel } };

            // These sizes are in layout units. The price column is always 80 wide, whatever the
            // row width.
            var paddingX = 10;
            var paddingY = 5;
            var buyButtonWidth = 80;

            // For a 320 by 60 row, the name block sits at x=10, y=5 and is 220 by 50. The price
            // block sits at x=230 and is 80 wide, which leaves 10 units of right padding.
            View = new RelativeLayout();
            (View as RelativeLayout).Children.Add(
                NameStackLayout,
                Constraint.RelativeToParent(parent => paddingX),
                Constraint.RelativeToParent(parent => paddingY),
                Constraint.RelativeToParent(parent => parent.Width - buyButtonWidth - 2 * paddingX),
                Constraint.RelativeToParent(parent => parent.Height - 2 * paddingY)
            );
            (View as RelativeLayout).Children.Add(
                PriceStackLayout,
                Constraint.RelativeToParent(parent => parent.Width - buyButtonWidth - paddingX),
                Constraint.RelativeToParent(parent => paddingY),
                Constraint.RelativeToParent(parent => buyButtonWidth),
                Constraint.RelativeToParent(parent => parent.Height - 2 * paddingY)
            );
        }

        protected override void OnModelUpdated(Object model)
        {
            // The model is expected to be a ServicePackage Index. Any other type gives null.
            var typedModel = (model as Index);

            NameLabel.Text = typedModel.Name;
            // The price label is only written when a custom price exists. Its text is the
            // formatted price followed by a second line reading BUY.
            if (typedModel.CustomPrice != null)
            {
                PriceLabel.Text = typedModel.CustomPrice.PrettyPrice + "\nBUY";
            }
        }
    }
}
