/*
 * Shows one of a client's service packages as a list row: package name, remaining credits, price
 * and an optional expiry date. SetupUI builds the labels once. OnModelUpdated fills them each time
 * the cell receives a new model.
 */
namespace Member.Base.Cells
{
    using System;
    using App.Platform.Forms;
    using App.Platform.Ioc.SimpleAdvancedInjector;
    using App.Platform.Utils;
    using Xamarin.Forms;
    using NodaTime;
    using Member.Base.Api.Models.Serialize.ClientServicePackage;

    [Provides(typeof(ClientServicePackageCell))]
    public class ClientServicePackageCell : App.Platform.Forms.ViewCell
    {
        public ClientServicePackageCell()
        {
        }

        public Label PriceLabel { get; set; }
        public Label CreditsLabel { get; set; }
        public Label ExpiresLabel { get; set; }

        protected override void SetupUI()
        {
            // NameLabel is not declared here, so it comes from the ViewCell base. The ClassId
            // values tag each label by role.
            NameLabel = new Label { ClassId = "Name" };
            PriceLabel = new Label { ClassId = "Price" };
            CreditsLabel = new Label { ClassId = "Credits" };
            ExpiresLabel = new Label { ClassId = "Expires" };
            // Two stacked columns: name above credits, then price above expiry.
            View = new StackLayout
            {
                Children = 
                {
                    new StackLayout
                    {
                        Children = 
                        {
                            NameLabel,
                            CreditsLabel,
                        },
                    },
                    new StackLayout
                    {
                        Children = 
                        {
                            PriceLabel,
                            ExpiresLabel,
                        },
                    },
                },
            };
        }

        protected override void OnModelUpdated(Object model)
        {
            // The model is expected to be a ClientServicePackage Index. Any other type gives null,
            // and the next line would throw.
            var typedModel = (model as Index);

            NameLabel.Text = typedModel.ServicePackage.Name;
            if (typedModel.ServicePackage.CustomPrice != null)
            {
                // With no custom price the package is shown as free.
                PriceLabel.Text = typedModel.ServicePackage.CustomPrice.PrettyPrice;
            } else
            {
                PriceLabel.Text = "Free";
            }

            // Remaining credits are total minus used. For example, 10 total and 3 used shows "7 /
            // 10 remaining".
            CreditsLabel.Text = $"{typedModel.TotalCredits - typedModel.UsedCredits} / {typedModel.TotalCredits} remaining";

            // The expiry label is hidden rather than left empty when there is no expiry date.
            if (typedModel.ExpiresAt.HasValue)
            {
                ExpiresLabel.IsVisible = true;
                // The quoted text is literal, so the text reads "Expires at" followed by a
                // two-digit day, month and year.
                ExpiresLabel.Text = typedModel.ExpiresAt.Value.ToLocal().ToString("'Expires at' dd/MM/yy", null);
            } else
            {
                ExpiresLabel.IsVisible = false;
            }
        }
    }
}
