/*
 * Response that returns the same Order.Create type the update request sends, under the matching
 * "order" key.
 */
using System.Runtime.Serialization;
using NodaTime;
using Member.Base.Api.Models.Serialize.Order;

namespace Member.Base.Api.Models.Orders.Update
{
    [DataContract]
    public class Response : App.Platform.Api.ResponseMessage
    {
        [DataMember(Name = "order")]
        public Models.Serialize.Order.Create Order { get; set; }
    }
}
