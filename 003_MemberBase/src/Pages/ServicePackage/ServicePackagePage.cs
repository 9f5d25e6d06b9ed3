/*
 * Shows one service package fetched by its id and lets the user start buying it. SetupControls
 * creates the labels and the buy button, and SetupLayout then places those same instances.
 * LoadPageAsync fetches the package for ModelId into Model, and OnPageLoaded copies its fields
 * into the labels. ModelId must be set before loading, and Model must be loaded before the buy
 * command runs. Buying builds a one-item purchase list and pushes the credit card page, whose
 * success callback switches the detail view to the client's packages.
 */
using System;
using App.Platform.Ioc.SimpleAdvancedInjector;
using Member.Base.Api.Controllers.Services;
using Member.Base.Api.Models.Serialize.ServicePackage;
using Xamarin.Forms;
using System.Threading.Tasks;
using Member.Base.Commands;
using System.Collections.Generic;
using Member.Base.Api.Models.Serialize.Purchase;
using App.Platform.Forms.Controls;
using Member.Base.Views;

namespace Member.Base.Pages.ServicePackage
{
    [Provides(typeof(ServicePackagePage))]
    public class ServicePackagePage : AsyncContentPage
    {
        public ServicePackagePage()
        {
            
        }

        /// <summary>
        /// Id passed to ShowAsync in LoadPageAsync; it has to be assigned before the page loads.
        /// </summary>
        public long ModelId { get; set; }

        /// <summary>
        /// Null until LoadPageAsync succeeds; OnPageLoaded and BuyServicePackage both dereference
        /// it.
        /// </summary>
        public Show Model { get; set; }

        public Label TitleLabel { get; set; }

        public Label DescriptionLabel { get; set; }

        public Label ExpirationLabel { get; set; }

        /// <summary>
        /// Assigned inside SetupLayout rather than SetupControls; OnPageLoaded toggles its
        /// visibility from Model.Expirable.
        /// </summary>
        public StackLayout ExpirationLayout { get; set; }

        public Label PriceValueLabel { get; set; }

        public Label PriceTitleLabel { get; set; }

        public Button BuyButton { get; set; }

        /// <summary>
        /// Wraps BuyButton so the loading state covers the button while a purchase is being
        /// started.
        /// </summary>
        public LoadingStackLayout BuyButtonLayout { get; set; }

        protected override void SetupControls()
        {
            base.SetupControls();

            TitleLabel = new Label { ClassId = "Title" };
            DescriptionLabel = new Label { ClassId = "Description" };

            ExpirationLabel = new Label { ClassId = "Expiration" };

            PriceTitleLabel = new Label { ClassId = "PriceTitle" };
            PriceValueLabel = new Label { ClassId = "PriceValue" };

            // Tapping runs BuyServicePackage through the bound Command.
            BuyButton = new Button
            {
                ClassId = "Buy",
                Text = this.Localization.ServicePackagePage.BuyButtonTitle,
                Command = new Command(BuyServicePackage)
            };

            BuyButtonLayout = new LoadingStackLayout { ClassId = "Buy", Children = { BuyButton } };

            // Created here so SetupLayout can place it under the content stack.
            BottomToolbar = new LinkedClientsBottomToolbar(null, null);
        }

        protected void BuyServicePackage()
        {
            // The loading flag is raised before the purchase list is built and the credit card
            // page is pushed, and is cleared once Execute returns.
            BuyButtonLayout.IsLoading = true;

            // Exactly one item of quantity 1, typed as a service package and keyed by the loaded
            // Model.Id.
            var purchases = new List<Api.Models.Serialize.Purchase.Form>
            {
                new Api.Models.Serialize.Purchase.Form 
                {
                    Quantity = 1,
                    ProductType = Api.Models.Serialize.Purchase.Form.ProductTypeEnum.ServicePackage,
                    ProductId = Model.Id
                }
            };

            (new PushNavigationCommand<Payment.CreditCardPage>(base.Navigation, (page) =>
            {
                // The credit card page receives the list; its OnSuccess ignores the order it gets
                // and replaces the detail view with ClientServicePackagesPage.
                page.Purchases = purchases;
                page.OnSuccess = (order) =>
                    {
                    (new DetailNavigationCommand<ClientServicePackagesPage>()).Execute(null);
                    };
            }
            )).Execute(null);

            BuyButtonLayout.IsLoading = false;
        }

        protected override void SetupLayout()
        {
            // Outer stack holds the scrollable content column and, below it, the bottom toolbar.
            Content = new StackLayout
            {
                Children = 
                {
                    new StackLayout
                    {
                        // Order inside this column: title, scrollable description, expiration,
                        // price title and value, buy button.
                        ClassId = "Content",
                        Children =
                        {
                            TitleLabel,
                            new ScrollView 
                            { 
                                Content = new StackLayout
                                {
                                    ClassId = "Description",
                                    Children = { DescriptionLabel }
                                }
                            },
                            (ExpirationLayout = new StackLayout 
                            { 
                                ClassId = "Expiration",
                                Children = { ExpirationLabel }
                            }),
                            new StackLayout
                            {
                                ClassId = "Price",
                                Children =
                                {
                                    PriceTitleLabel,
                                    PriceValueLabel
                                }
                            },
                            BuyButtonLayout
                        }
                    },
                    BottomToolbar
                }
            };
        }

        protected override async Task LoadPageAsync()
        {

            // Any status other than OK becomes an exception, so Model is only set from a
            // successful response.
            Api.Models.ServicePackages.Show.Response servicePackage = await new ServicePackagesController().ShowAsync(ModelId, null);
            // Any status other than OK throws, so the page shows its failure state.
            if (servicePackage.StatusCode != App.Platform.Api.StatusCode.OK)
                throw new Exception();

            Model = servicePackage.ServicePackage;
        }

        protected override void OnPageLoaded()
        {
            TitleLabel.Text = Model.Name;
            DescriptionLabel.Text = Model.Description;

            // Only expirable packages show the expiration row; all others hide it.
            if (Model.Expirable)
            {
                ExpirationLayout.IsVisible = true;

                // Stays empty for any period type other than Month, Week or Day, so the label then
                // ends with just the number and a space.
                string periodType = string.Empty;

                switch (Model.ExpiresPeriodType)
                {
                    case Show.ExpiresPeriodTypeEnum.Month:
                        periodType = this.Localization.ServicePackagePage.ExpirationMonthsSuffix;
                        break;
                    case Show.ExpiresPeriodTypeEnum.Week:
                        periodType = this.Localization.ServicePackagePage.ExpirationWeeksSuffix;
                        break;
                    case Show.ExpiresPeriodTypeEnum.Day:
                        periodType = this.Localization.ServicePackagePage.ExpirationDaysSuffix;
                        break;  
                }

                // For example, ExpiresIn 3 with Month gives the expiration title, ": 3 " and the
                // localized months suffix.
                ExpirationLabel.Text = this.Localization.ServicePackagePage.ExpirationLabelTitle + ": " + Model.ExpiresIn + " " + periodType;

            }
            else
            {
                ExpirationLayout.IsVisible = false;
            }

            PriceTitleLabel.Text = this.Localization.ServicePackagePage.PriceLabelTitle;

            // A custom price, when present, is shown instead of the package's regular Price.
            if (Model.CustomPrice != null)
            {
                PriceValueLabel.Text = Model.CustomPrice.PrettyPrice;
            }
            else
            {
                PriceValueLabel.Text = Model.Price.PrettyPrice;
            }
        }
    }
}
