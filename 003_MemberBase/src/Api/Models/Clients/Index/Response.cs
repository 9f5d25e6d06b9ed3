/*
 * Holds a client listing: Client.Index items under "clients" and a "count" value, both read by
 * their DataMember names.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using App.Platform.Api;

using Member.Base.Api.Models.Serialize;

namespace Member.Base.Api.Models.Clients.Index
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
