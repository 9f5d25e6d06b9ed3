/*
 * Request shape for listing locations, with an optional filter hash and an optional start/count
 * limit hash; unlike the group and product requests it has no sorting hash. Each hash is a
 * reference property that can be left null. The filters are a parent id, a hidden flag and a
 * fulltext string, all nullable, so any subset can be set.
 */
using System;
using System.Runtime.Serialization;

namespace Member.Base.Api.Models.Locations.Index
{
    [DataContract]
    public class Request : App.Platform.Api.RequestMessage
    {
        public Request() { }

        [DataMember(Name = "unified_filters")]
        public UnifiedFiltersHash UnifiedFilters { get; set; }

        [DataMember(Name = "limit")]
        public LimitHash Limit { get; set; }

        [DataContract]
        public class UnifiedFiltersHash
        {
            public UnifiedFiltersHash() { }

            /// <summary>
            /// long?, so a filter can leave the parent id out rather than send 0.
            /// </summary>
            [DataMember(Name="parent_id")]
            public long? ParentId { get; set; }

            [DataMember(Name="hidden")]
            public bool? Hidden { get; set; }

            [DataMember(Name="fulltext")]
            public string Fulltext { get; set; }
        }

        [DataContract]
        public class LimitHash
        {
            public LimitHash() {}

            /// <summary>
            /// Start and Count are plain long and read as 0 when a present limit hash lacks them.
            /// </summary>
            [DataMember(Name="start")]
            public long Start { get; set; }

            [DataMember(Name="count")]
            public long Count { get; set; }
        }
    }
}
