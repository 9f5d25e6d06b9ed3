/*
 * Declares no fields and only gives the Show call for one client service package its request type.
 */
using System.Net.Http;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using App.Platform.Api;

using Member.Base.Api.Models.Serialize;

namespace Member.Base.Api.Models.ClientServicePackages.Show
{
  [DataContract]
  public class Request : RequestMessage
  {
    public Request() {}

  }
}
