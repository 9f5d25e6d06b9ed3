/*
 * Holds the linked clients as Client.Index items, the same item type as the client listing, plus a
 * "count" value.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using App.Platform.Api;

using Member.Base.Api.Models.Serialize;

namespace Member.Base.Api.Models.Clients.Linked
{
  [DataContract]
  public class Response : ResponseMessage
  {
    public Response() {}


    [DataMember(Name="clients")]
    public List<Member.Base.Api.Models.Serialize.Client.Index> Clients { get; set; }

    [DataMember(Name="count")]
    public long Count { get; set; }


  }
}
