/*
 * Checks card details and turns them into Stripe tokens, using the publishable key that the
 * constructor reads from the resolved configuration.
 */
using System;
using System.Threading.Tasks;

using Stripe;
using XLabs.Ioc;
using XLabs;
using Android.OS;

namespace Member.Base.Android.Payments
{
	public class Stripe : Member.Base.Payments.Stripe
	{
		public Stripe ()
		{
			StripeClient.DefaultPublishableKey = Resolver.Resolve<Base.Api.Configuration>().Stripe.Key;
		}			

		public override void ValidateCard (string cardNumber, int expiresMonth, int expiresYear, int cvc)
		{
			// Expiry years arrive as two digits and are widened here, so 25 becomes 2025.
			var card = new Card {
				Number = cardNumber,
				ExpiryMonth = expiresMonth,
				ExpiryYear = expiresYear + 2000,
				CVC = cvc.ToString(),
			};

			var cardType = card.Type.ToString();

			if(!card.IsNumberValid) {

				return;
			}
					
			if(!card.IsValidExpiryMonth) {
				
				return;
			}

			if(!card.IsValidExpiryYear) {
				
				return;
			}

			if(!card.IsValidCvc) {
				
				return;
			}
		}

		public override async Task<string> CreateToken (string cardNumber, int expiresMonth, int expiresYear, int cvc)
		{
			var card = new Card {
				Number = cardNumber,
				ExpiryMonth = expiresMonth,
				ExpiryYear = expiresYear + 2000,
				CVC = cvc.ToString("000"),
			};
			
			try
			{
				var token = await StripeClient.CreateToken (card);
				
				return token.Id;
			}
			catch(System.Exception)
			{
				// Any failure during token creation yields null instead of an exception, so
				// callers must test for null.
				return null;
			}
		}
	}
}
