using System.Runtime.Serialization;
using Member.Base.Api.Models.Serialize.Order;

namespace Member.Base.Api.Models.Google.Checkout
{
    [DataContract]
    public class Response : App.Platform.Api.ResponseMessage
    {
        /// <summary>
        /// If purchase_confirmed is true in the response, this hash represents the order that was confirmed.
        /// </summary>
        [DataMember(Name = "order")]
        public Models.Serialize.Order.Purchased Order { get; set; }
    }
}
