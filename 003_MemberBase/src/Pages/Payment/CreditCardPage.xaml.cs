/*
 * Charges a purchase list by card through a two-step server flow. UpdateView looks up a card saved
 * for the signed-in user and, if one is found, shows only its last four digits. The Buy button
 * runs BuyProduct behind a loading indicator. BuyProduct places a pre-order for Purchases, gets a
 * card token (the saved one or a new one built from the entry fields) and sends it with the
 * pre-order's order id to checkout. On success it stores a new card for later use and passes the
 * purchased order to OnSuccess; SavedCreditCardData links the loading step to the buying step.
 */
using System;
using Xamarin.Forms;
using App.Platform.Ioc.SimpleAdvancedInjector;
using Member.Base.Api;
using Member.Base.Api.Models;
using Member.Base.Api.Models.Shop.Purchase;
using Member.Base.Api.Models.Stripe.Checkout;
using Member.Base.Api.Controllers.Shop;
using Member.Base.Api.Controllers.Shop.Payments;
using XLabs.Ioc;
using App.Platform.Forms.Controls;
using Member.Base.Payments;
using XLabs.Platform.Device;
using XLabs.Platform.Services;
using Member.Base.Api.Models.Serialize.Purchase;
using System.Collections.Generic;
using Member.Base.Views;
using Member.Base.Models.Settings;
using System.Threading.Tasks;

namespace Member.Base.Pages.Payment
{
    [Provides(typeof(CreditCardPage))]
    public class CreditCardPage : PaymentPage
    {
        public CreditCardPage()
        {
        }

        public Label DescriptionLabel { get; set; }

        public Button BuyButton { get; set; }

        public LoadingStackLayout BuyButtonLayout { get; set; }

        public CreditCardView CreditCardView { get; set; }

        /// <summary>
        /// Stays null until UpdateView finds a saved card. While it is null, BuyProduct reads the
        /// card fields and saves the card after a successful checkout.
        /// </summary>
        public CreditCard SavedCreditCardData { get; set; }

        /// <summary>
        /// Read only by BuyProduct, which sends it as the pre-order's purchase list.
        /// </summary>
        public List<Form> Purchases { get; set; }

        #region AsyncView implementation

        protected override void SetupControls()
        {
            // DescriptionLabel
            DescriptionLabel = new Label{
                ClassId = "Description", //You can add ClassId to all your controls. After that you can use a Uitest.
                Text = Localization.CreditCardPage.Description
            };

            // Buy Button
            BuyButton = new Button
            {               
                Text = Localization.CreditCardPage.BuyButtonText,
                ClassId = "Buy",
                Command = new Command(BuyProductWithProgressIndicator)
            };

            // Wrapping the button lets BuyProductWithProgressIndicator toggle IsLoading on the
            // layout around it.
            BuyButtonLayout = new LoadingStackLayout() { Children = { BuyButton } };

            // CardInfoFilled scrolls the Buy button into view once the card fields are filled. The
            // cast expects Content to be the ScrollView assigned in SetupLayout.
            CreditCardView = new CreditCardView
            {
                CardInfoFilled = () =>
                {
                    (Content as ScrollView).ScrollToAsync(
                                BuyButton,
                                ScrollToPosition.End,
                                true
                            );
                }
            };
        }

        protected override void SetupLayout()
        {
            var scrollView = new ScrollView();

            scrollView.Content = new StackLayout
            {
                Children = { 
                    DescriptionLabel,
                    new StackLayout {
                        Children  = {
                            CreditCardView,
                        }
                    },
                    BuyButtonLayout
                }
            };
            Content = scrollView;
        }

        /// <summary>
        /// Because this is async void, the base update returns first and the saved-card lookup
        /// finishes later. The page can therefore appear with the card fields before the saved card
        /// replaces them.
        /// </summary>
        public override async void UpdateView()
        {
            base.UpdateView();

            SavedCreditCardData = await Member.Base.Models.Settings.CreditCard.SavedForUser(Resolver.Resolve<Session>().CurrentUser.Id);

            if (SavedCreditCardData != null) //we have saved card informations for the current user and can therefore show those and hide the credit info fields
            {
                CreditCardView.ShowSavedCreditCard(SavedCreditCardData.LastFourNumbers);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            this.IOSDisablePageGestureRecognizer();
        }

        #endregion

        #region CheckoutCode

        /// <summary>
        /// The loading state covers the whole purchase. It is cleared after BuyProduct returns,
        /// which it does even on errors because BuyProduct catches every exception.
        /// </summary>
        protected async void BuyProductWithProgressIndicator()
        {         
            IOSHideKeyboard();

            this.BuyButtonLayout.IsLoading = true;

            await this.BuyProduct();

            this.BuyButtonLayout.IsLoading = false;
        }

        protected async Task BuyProduct()
        {
            try
            {
                // Step one: the pre-order names the items and uses the currently linked client as
                // the target user.
                Api.Models.Shop.Purchase.Request preOrderRequest = new Api.Models.Shop.Purchase.Request
                {
                    Purchases = this.Purchases,
                    TargetUserId = Resolver.Resolve<LinkedClients>().Current.Id
                };
                Api.Models.Shop.Purchase.Response preOrderResponse = await new ShopController().PurchaseAsync(preOrderRequest);

                // The payment intent is checked before the status code. A response without a
                // Stripe intent therefore shows the Stripe error, even if its status was also not
                // 200.
                if (preOrderResponse.PaymentIntent == null || preOrderResponse.PaymentIntent.Flow != PaymentIntent.FlowEnum.Stripe)
                {
                    await DisplayAlert("Error", Localization.ServicePackagePage.ErrorCantPayWithStripeError, "Ok");
                }
                else if (preOrderResponse.StatusCode != global::App.Platform.Api.StatusCode._200_OK)
                {
                    await DisplayAlert("Error", Localization.ServicePackagePage.ErrorPurchaseAsyncFailed, "Ok");
                }
                else
                {
                    string cardToken = null;

                    if (SavedCreditCardData != null) //we have saved card informations for the current user and can therefore use the saved token
                    {
                        cardToken = SavedCreditCardData.StripeToken;
                    }
                    else
                    {
                        //Card data
                        var cardNumber = CreditCardView.CardNumberEntry1.Text + CreditCardView.CardNumberEntry2.Text + CreditCardView.CardNumberEntry3.Text + CreditCardView.CardNumberEntry4.Text;
                        // A new token joins the four number fields, for example 1234, 5678, 9012
                        // and 3456 give 1234567890123456. Month, year and CVC are parsed as ints,
                        // and non-numeric text makes int.Parse throw into the catch below.
                        cardToken = await Resolver.Resolve<Stripe>().CreateToken(cardNumber, int.Parse(CreditCardView.CardExpirationDateMonth.Text), int.Parse(CreditCardView.CardExpirationDateYear.Text), int.Parse(CreditCardView.CardCVC.Text));
                    }

                    // A null token from either source stops the flow before checkout.
                    if (cardToken == null)
                    {
                        await DisplayAlert("Error", Localization.CreditCardPage.ErrorFailedToCreateStripeToken, "Ok");
                    }
                    else
                    {
                        // Step two: checkout pairs the order id from the pre-order with the card
                        // token.
                        Api.Models.Stripe.Checkout.Response response = await new StripeController().CheckoutAsync(new Api.Models.Stripe.Checkout.Request
                            {
                                Stripe = new Api.Models.Stripe.Checkout.Request.StripeHash
                                {
                                    OrderId = preOrderResponse.PaymentIntent.OrderId,
                                    CardToken = cardToken
                                }
                            });

                        // The indicator is turned off here as soon as checkout answers.
                        // BuyProductWithProgressIndicator sets it off again after BuyProduct
                        // returns.
                        this.BuyButtonLayout.IsLoading = false;

                        if (response.StatusCode != global::App.Platform.Api.StatusCode._200_OK)
                        {
                            // A failed checkout is sent to the catch block, so the user sees the
                            // general checkout error alert.
                            throw new Exception();
                        }
                        else
                        {
                            // Save credit card informations for user if not already saved
                            if (SavedCreditCardData == null)
                            {
                                // Only the token and the text of the fourth number field are kept,
                                // so LastFourNumbers is whatever that field held.
                                var savedCreditCard = new CreditCard()
                                {
                                    UserId = Resolver.Resolve<Session>().CurrentUser.Id,
                                    StripeToken = cardToken,
                                    LastFourNumbers = CreditCardView.CardNumberEntry4.Text
                                };
                                await CreditCard.Save(savedCreditCard);

                            }
                                           
                            await DisplayAlert(Localization.CreditCardPage.CheckoutSuccessfullAlertTitle, 
                                               Localization.CreditCardPage.CheckoutSuccessfullAlertText,
                            "Ok");

                            // OnSuccess, declared in PaymentPage, receives the purchased order
                            // from the checkout response.
                            if (OnSuccess != null)
                            {
                                OnSuccess(response.Order);
                            }
                        }
                    }
                }
			}
			catch (Exception error)
			{
				// Any exception thrown in the flow ends in this one alert, including parse errors
				// and the checkout failure above.
				await DisplayAlert("Error", Localization.CreditCardPage.ErrorDuringServicePackageCheckout, "Ok");
			}
		}

        #endregion
    }
}
