/*
 * Holds a client service package listing: Index-model items under "client_service_packages" and a
 * "count" value, both read by their DataMember names.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using App.Platform.Api;

using Member.Base.Api.Models.Serialize;

namespace Member.Base.Api.Models.ClientServicePackages.Index
{
  [DataContract]
  public class Response : ResponseMessage
  {
    public Response() {}


    [DataMember(Name="client_service_packages")]
    public List<Member.Base.Api.Models.Serialize.ClientServicePackage.Index> ClientServicePackages { get; set; }

    [DataMember(Name="count")]
    public long Count { get; set; }


  }
}
