/*
 * Wraps one client service package under "client_service_package", typed with the Show
 * serialization model rather than the Index one.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using App.Platform.Api;

using Member.Base.Api.Models.Serialize;

namespace Member.Base.Api.Models.ClientServicePackages.Show
{
  [DataContract]
  public class Response : ResponseMessage
  {
    public Response() {}


    [DataMember(Name="client_service_package")]
    public Member.Base.Api.Models.Serialize.ClientServicePackage.Show ClientServicePackage { get; set; }


  }
}
