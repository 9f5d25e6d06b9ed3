/*
 * Declares no fields of its own and only supplies the request type for the Show call.
 */
using System.Net.Http;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using App.Platform.Api;

using Member.Base.Api.Models.Serialize;

namespace Member.Base.Api.Models.Announcements.Show
{
  [DataContract]
  public class Request : RequestMessage
  {
    public Request() {}

  }
}
