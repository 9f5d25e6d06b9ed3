/*
 * Base page for the payment screens, holding what both payment flows share. PaymentLayout supplies
 * the RedirectUrl that the web view page loads. OnSuccess is called after a payment with the
 * purchased order, or with null when the page has no order.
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

namespace Member.Base.Pages.Payment
{
    public class PaymentPage : AsyncContentPage
    {
        public PaymentPage()
        {
        }

        public PaymentLayout PaymentLayout { get; set; }

        public Action<Api.Models.Serialize.Order.Purchased> OnSuccess { get; set; }
    }
}
