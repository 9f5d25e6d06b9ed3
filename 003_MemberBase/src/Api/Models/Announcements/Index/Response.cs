/*
 * Holds an announcement listing: summary items typed as Announcement.Index under "announcements",
 * and a "count" value, both read by their DataMember names.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using App.Platform.Api;

using Member.Base.Api.Models.Serialize;

namespace Member.Base.Api.Models.Announcements.Index
{
  [DataContract]
  public class Response : ResponseMessage
  {
    public Response() {}


    [DataMember(Name="announcements")]
    public List<Member.Base.Api.Models.Serialize.Announcement.Index> Announcements { get; set; }

    [DataMember(Name="count")]
    public long Count { get; set; }


  }
}
