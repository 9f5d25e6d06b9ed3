/*
 * Returns the purchased order and a list of error items side by side at the top level.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

using App.Platform.Api;


namespace Member.Base.Api.Models.Stripe.Checkout
{
    [DataContract]
    public class Response : ResponseMessage
    {
        public Response() { }
        [DataMember(Name = "order")]
        public Serialize.Order.Purchased Order { get; set; }
        [DataMember(Name = "errors")]
        public List<Serialize.Error.Index> Errors { get; set; }
    }
}
