/*
 * Holds an announcement category listing: the items under "announcement_categories" plus a "count"
 * value, both mapped from the response body by their DataMember names.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using App.Platform.Api;

using Member.Base.Api.Models.Serialize;

namespace Member.Base.Api.Models.AnnouncementCategories.Index
{
  [DataContract]
  public class Response : ResponseMessage
  {
    public Response() {}


    [DataMember(Name="announcement_categories")]
    public List<Member.Base.Api.Models.Serialize.AnnouncementCategory.Index> AnnouncementCategories { get; set; }

    [DataMember(Name="count")]
    public long Count { get; set; }


  }
}
