/*
 * Runs a payment inside a web view and reads the outcome from where the page navigates.
 * OnPageLoading loads PaymentLayout.RedirectUrl and inspects every navigation. The fixed success
 * URL or a matching bridge URL shows the success alert and calls OnSuccess with null. The fixed
 * failure URL shows the error alert, and any other URL is left to load normally.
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
using Member.Base.Views;
using Member.Base.Models.Settings;

namespace Member.Base.Pages.Payment
{
    [Provides(typeof(WebViewPaymentPage))]
    public class WebViewPaymentPage : PaymentPage
    {
        /// <summary>
        /// Matched by exact string equality with the navigated URL, so case and the trailing slash
        /// must match.
        /// </summary>
        public static string SuccessUrl = "http://talrilin_web_view_payment_success/";
        public static string FailureUrl = "http://talrilin_web_view_payment_failure/";

        public WebViewPaymentPage()
        {
        }

        protected WebView WebView { get; set; }

		#region AsyncView implementation

		protected override void SetupControls()
		{
            base.SetupControls();

            WebView = new WebView() { VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };
		}

		protected override void SetupLayout()
		{
            base.SetupLayout();

            var stackLayout = new StackLayout();
            stackLayout.Children.Add(WebView);
            Content = stackLayout;
		}

        protected override void OnPageLoading()
        {
            base.OnPageLoading();

            // PaymentLayout must already be set at this point, because its RedirectUrl starts the
            // payment.
            WebView.Source = PaymentLayout.RedirectUrl;
            WebView.Navigating += async (sender, args) =>
            {
                if (args.Url == WebViewPaymentPage.SuccessUrl || IsBridgeSuccessUrl(args.Url))
                {
                    await DisplayAlert(Localization.CreditCardPage.CheckoutSuccessfullAlertTitle,
                                       Localization.CreditCardPage.CheckoutSuccessfullAlertText,
                                       "Ok");

                    if (OnSuccess != null)
                    {
                        // A web payment yields no order object, so OnSuccess receives null.
                        OnSuccess(null);
                    }
                }
                else if (args.Url == WebViewPaymentPage.FailureUrl)
                {
                    await DisplayAlert("Error", Localization.CreditCardPage.ErrorDuringServicePackageCheckout, "Ok");
                }
            };

		}

        /// <summary>
        /// Returns true only for an absolute URL that meets four conditions. Its host must be the
        /// fixed payment host or a subdomain of it, compared case-insensitively. Its path must be
        /// exactly the bridge path, its query must start with the bridge_payload parameter, and its
        /// fragment must be #success. Text that does not parse as an absolute URI returns false.
        /// </summary>
        private static bool IsBridgeSuccessUrl(string url)
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                return false;
            }

            var host = uri.Host;
            return (string.Equals(host, "payments.example", StringComparison.OrdinalIgnoreCase)
                    || host.EndsWith(".payments.example", StringComparison.OrdinalIgnoreCase))
                && uri.AbsolutePath == "/home/bridge"
                && uri.Query.StartsWith("?bridge_payload=", StringComparison.Ordinal)
                && uri.Fragment == "#success";
        }

		#endregion
    }
}
