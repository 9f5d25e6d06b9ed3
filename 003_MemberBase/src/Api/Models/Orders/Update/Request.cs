/*
 * Request carrying an order as a Serialize.Order.Create form under the key "order".
 */
using System.Runtime.Serialization;
using NodaTime;

namespace Member.Base.Api.Models.Orders.Update
{
    [DataContract]
    public class Request : App.Platform.Api.RequestMessage
    {
        [DataMember(Name = "order")]
        public Models.Serialize.Order.Create Order { get; set; }
    }
}
