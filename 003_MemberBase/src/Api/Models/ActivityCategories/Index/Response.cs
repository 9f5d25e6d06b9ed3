/*
 * Holds the result of an activity category listing: the returned items under "activity_categories"
 * and a separate "count" value, both read by their DataMember names.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using App.Platform.Api;

using Member.Base.Api.Models.Serialize;

namespace Member.Base.Api.Models.ActivityCategories.Index
{
  [DataContract]
  public class Response : ResponseMessage
  {
    public Response() {}


    [DataMember(Name="activity_categories")]
    public List<Member.Base.Api.Models.Serialize.ActivityCategory.Index> ActivityCategories { get; set; }

    [DataMember(Name="count")]
    public long Count { get; set; }


  }
}
