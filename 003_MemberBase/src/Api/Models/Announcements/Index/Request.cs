/*
 * Describes the query for listing announcements. It carries nullable filters, including a content
 * kind chosen from a fixed enum, and a start/count paging window. Unlike the category listings, it
 * has no sorting section.
 */
using System;
using System.Net.Http;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using App.Platform.Api;

using Member.Base.Api.Models.Serialize;

namespace Member.Base.Api.Models.Announcements.Index
{
  [DataContract]
  public class Request : RequestMessage
  {
    public Request() {}


    [DataMember(Name="unified_filters")]
    public UnifiedFiltersHash UnifiedFilters { get; set; }

    [DataMember(Name="limit")]
    public LimitHash Limit { get; set; }



    [DataContract]
    public class UnifiedFiltersHash
    {
      public UnifiedFiltersHash() {}


      [DataMember(Name="fulltext")]
      public String Fulltext { get; set; }

      [DataMember(Name="starred")]
      public bool? Starred { get; set; }

      [DataMember(Name="featured")]
      public bool? Featured { get; set; }

      /// <summary>
      /// Nullable, so leaving it null applies no kind filter. When it is set, the EnumMember
      /// attributes map the members to "video", "pdf" and "text".
      /// </summary>
      [DataMember(Name="kind")]
      public KindEnum? Kind { get; set; }

      [DataContract]
      public enum KindEnum { 
			[EnumMember(Value = "video")]
			Video,
			[EnumMember(Value = "pdf")]
			Pdf,
			[EnumMember(Value = "text")]
			Text
      }

      [DataMember(Name="category_ids")]
      public long? CategoryIds { get; set; }

      [DataMember(Name="tag_ids")]
      public long? TagIds { get; set; }

    }



    /// <summary>
    /// Start and Count are non-nullable, so an assigned LimitHash always holds both, with 0 for any
    /// value left unset.
    /// </summary>
    [DataContract]
    public class LimitHash
    {
      public LimitHash() {}


      [DataMember(Name="start")]
      public long Start { get; set; }

      [DataMember(Name="count")]
      public long Count { get; set; }

    }

  }
}
