/*
 * Describes the query for clients linked to the current one: an include_self flag and a
 * start/count paging window.
 */
using System.Net.Http;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using App.Platform.Api;

using Member.Base.Api.Models.Serialize;

namespace Member.Base.Api.Models.Clients.Linked
{
  [DataContract]
  public class Request : RequestMessage
  {
    public Request() {}


    /// <summary>
    /// A non-nullable bool, so it always has a value and is false unless set.
    /// </summary>
    [DataMember(Name="include_self")]
    public bool IncludeSelf { get; set; }

    [DataMember(Name="limit")]
    public LimitHash Limit { get; set; }



    /// <summary>
    /// Both fields default to 0 when not assigned.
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
