/*
 * Sends an order id and a card token nested under the stripe key. OrderId is a plain long, so an
 * unset value goes out as 0.
 */
using System.Runtime.Serialization;

using App.Platform.Api;


namespace Member.Base.Api.Models.Stripe.Checkout
{
    [DataContract]
    public class Request : RequestMessage
    {
        public Request() { }
        [DataMember(Name = "stripe")]
        public StripeHash Stripe { get; set; }

        [DataContract]
        public class StripeHash
        {
            public StripeHash() { }
            [DataMember(Name = "order_id")]
            public long OrderId { get; set; }
            [DataMember(Name = "card_token")]
            public string CardToken { get; set; }

        }
    }
}
