/*
 * Returns a single PaymentIntent object under the payment_intent key and nothing else.
 */
using System.Runtime.Serialization;

using App.Platform.Api;


namespace Member.Base.Api.Models.Shop.Purchase
{
    [DataContract]
    public class Response : ResponseMessage
    {
        public Response() { }
        [DataMember(Name = "payment_intent")]
        public PaymentIntent PaymentIntent { get; set; }
    }
}
