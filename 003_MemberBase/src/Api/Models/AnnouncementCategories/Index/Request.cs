/*
 * Describes the query for listing announcement categories. It combines nullable filter fields,
 * sorting on a single priority flag and a start/count paging window, and each is serialized by the
 * snake_case name in its DataMember attribute.
 */
using System;
using System.Net.Http;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using App.Platform.Api;

using Member.Base.Api.Models.Serialize;

namespace Member.Base.Api.Models.AnnouncementCategories.Index
{
  [DataContract]
  public class Request : RequestMessage
  {
    public Request() {}


    [DataMember(Name="unified_filters")]
    public UnifiedFiltersHash UnifiedFilters { get; set; }

    [DataMember(Name="unified_sorting")]
    public UnifiedSortingHash UnifiedSorting { get; set; }

    [DataMember(Name="limit")]
    public LimitHash Limit { get; set; }



    [DataContract]
    public class UnifiedFiltersHash
    {
      public UnifiedFiltersHash() {}


      [DataMember(Name="fulltext")]
      public String Fulltext { get; set; }

      /// <summary>
      /// The nullable booleans here let each filter stay unset instead of being forced to false.
      /// </summary>
      [DataMember(Name="disabled")]
      public bool? Disabled { get; set; }

      [DataMember(Name="is_overall_category")]
      public bool? IsOverallCategory { get; set; }

      [DataMember(Name="starred")]
      public bool? Starred { get; set; }

    }



    [DataContract]
    public class UnifiedSortingHash
    {
      public UnifiedSortingHash() {}


      /// <summary>
      /// Priority is the only sort key this model exposes.
      /// </summary>
      [DataMember(Name="priority")]
      public bool? Priority { get; set; }

    }



    /// <summary>
    /// Both values are non-nullable longs, so they default to 0 when not assigned.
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
