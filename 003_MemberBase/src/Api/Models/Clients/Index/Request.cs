/*
 * Describes the query for listing clients. It carries many optional filters, sorting by name and a
 * start/count paging window, each serialized under its snake_case DataMember name. Text filters
 * are strings and yes/no filters are nullable booleans, so any filter left null stays unset.
 */
using System;
using System.Net.Http;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using App.Platform.Api;

using Member.Base.Api.Models.Serialize;

namespace Member.Base.Api.Models.Clients.Index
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

      [DataMember(Name="alt_id")]
      public String AltId { get; set; }

      /// <summary>
      /// ExcludeIds, GroupIds and LocationIds are plain strings rather than lists, so any separator
      /// format is up to the caller and the server; this class does not build them.
      /// </summary>
      [DataMember(Name="exclude_ids")]
      public String ExcludeIds { get; set; }

      [DataMember(Name="include")]
      public String Include { get; set; }

      [DataMember(Name="active")]
      public bool? Active { get; set; }

      [DataMember(Name="private")]
      public bool? Private { get; set; }

      [DataMember(Name="group_ids")]
      public String GroupIds { get; set; }

      [DataMember(Name="location_ids")]
      public String LocationIds { get; set; }

      /// <summary>
      /// Status is a free string here, unlike the enum used for client service packages, so no
      /// value is checked on the client side.
      /// </summary>
      [DataMember(Name="status")]
      public String Status { get; set; }

      /// <summary>
      /// A nullable long, unlike the boolean flags around it, so it carries a numeric value.
      /// </summary>
      [DataMember(Name="guardian_angel")]
      public long? GuardianAngel { get; set; }

      /// <summary>
      /// Each with_ flag is nullable, so null leaves that condition unfiltered while false is an
      /// explicit value.
      /// </summary>
      [DataMember(Name="with_alerts")]
      public bool? WithAlerts { get; set; }

      [DataMember(Name="with_disabilities")]
      public bool? WithDisabilities { get; set; }

      [DataMember(Name="with_sessions_owed")]
      public bool? WithSessionsOwed { get; set; }

    }



    [DataContract]
    public class UnifiedSortingHash
    {
      public UnifiedSortingHash() {}


      /// <summary>
      /// Name is the only sort key this model exposes.
      /// </summary>
      [DataMember(Name="name")]
      public bool? Name { get; set; }

    }



    /// <summary>
    /// Start and Count are non-nullable longs, so they default to 0.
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
