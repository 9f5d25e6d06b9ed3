/*
 * Describes the query for listing activity categories: optional filters, sorting and a paging
 * window. Each part is a nested class, and each property is serialized under the snake_case name
 * in its DataMember attribute.
 */
using System;
using System.Net.Http;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using App.Platform.Api;

using Member.Base.Api.Models.Serialize;

namespace Member.Base.Api.Models.ActivityCategories.Index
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
      /// Nullable, so an unset filter can be told apart from an explicit false.
      /// </summary>
      [DataMember(Name="single")]
      public bool? Single { get; set; }

      [DataMember(Name="service_category_id")]
      public long? ServiceCategoryId { get; set; }

    }



    [DataContract]
    public class UnifiedSortingHash
    {
      public UnifiedSortingHash() {}


      [DataMember(Name="name")]
      public bool? Name { get; set; }

    }



    /// <summary>
    /// Start and Count are plain longs, so a LimitHash always carries both, and an unset one is 0.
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
