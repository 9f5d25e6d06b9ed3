/*
 * Wraps the club settings under the "settings" key, typed as the Club.Settings serialization
 * model.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using App.Platform.Api;

using Member.Base.Api.Models.Serialize;

namespace Member.Base.Api.Models.Clubs.Settings
{
  [DataContract]
  public class Response : ResponseMessage
  {
    public Response() {}


    [DataMember(Name="settings")]
    public Member.Base.Api.Models.Serialize.Club.Settings Settings { get; set; }


  }
}
