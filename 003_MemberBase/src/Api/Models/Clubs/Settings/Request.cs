/*
 * Declares no fields and only gives the club settings call its request type.
 */
using System.Net.Http;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using App.Platform.Api;

using Member.Base.Api.Models.Serialize;

namespace Member.Base.Api.Models.Clubs.Settings
{
  [DataContract]
  public class Request : RequestMessage
  {
    public Request() {}

  }
}
