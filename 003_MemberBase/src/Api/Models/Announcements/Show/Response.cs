/*
 * Wraps one announcement under the "announcement" key, using the Show serialization model rather
 * than the Index one.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using App.Platform.Api;

using Member.Base.Api.Models.Serialize;

namespace Member.Base.Api.Models.Announcements.Show
{
  [DataContract]
  public class Response : ResponseMessage
  {
    public Response() {}


    [DataMember(Name="announcement")]
    public Member.Base.Api.Models.Serialize.Announcement.Show Announcement { get; set; }


  }
}
