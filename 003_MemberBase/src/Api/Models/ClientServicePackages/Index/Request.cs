/*
 * Describes the query for listing client service packages. It has a status filter limited to
 * active, inactive or archived, and a start/count paging window, both serialized under their
 * DataMember names.
 */
using System;
using System.Net.Http;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using App.Platform.Api;

using Member.Base.Api.Models.Serialize;

namespace Member.Base.Api.Models.ClientServicePackages.Index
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


      /// <summary>
      /// Nullable, so leaving it null applies no status filter. The EnumMember attributes map the
      /// members to "active", "inactive" and "archived".
      /// </summary>
      [DataMember(Name="status")]
      public StatusEnum? Status { get; set; }

      [DataContract]
      public enum StatusEnum { 
			[EnumMember(Value = "active")]
			Active,
			[EnumMember(Value = "inactive")]
			Inactive,
			[EnumMember(Value = "archived")]
			Archived
      }

    }



    /// <summary>
    /// Both fields are non-nullable longs, so they default to 0.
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
