/*
 * Carries an order id and a receipt string for a checkout. OrderId is a non-nullable long, so it
 * reads 0 when left unset.
 */
using System;
using System.Net.Http;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using App.Platform.Api;

using Member.Base.Api.Models.Serialize;

namespace Member.Base.Api.Models.Apple.Checkout
{
  [DataContract]
  public class Request : RequestMessage
  {
    public Request() {}


    [DataMember(Name="order_id")]
    public long OrderId { get; set; }

    [DataMember(Name="receipt")]
    public String Receipt { get; set; }

  }
}
