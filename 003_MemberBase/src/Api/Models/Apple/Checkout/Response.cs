/*
 * Returns the order under the "order" key, typed as the Purchased order serialization model.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using App.Platform.Api;

using Member.Base.Api.Models.Serialize;

namespace Member.Base.Api.Models.Apple.Checkout
{
  [DataContract]
  public class Response : ResponseMessage
  {
    public Response() {}


    [DataMember(Name="order")]
    public Member.Base.Api.Models.Serialize.Order.Purchased Order { get; set; }


  }
}
