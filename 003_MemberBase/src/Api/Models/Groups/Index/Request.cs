/*
 * Request shape for listing groups, built from three optional nested hashes: filters, sorting and
 * a start/count limit, each serialized under its own snake_case key. Any hash can be left null as
 * a whole. The filter fields are all nullable (long?, string, bool?), so each can stay unset
 * independently of the others. This lets one request combine, for example, a fulltext string with
 * only the trainers flag set.
 */
using System;
using System.Runtime.Serialization;

namespace Member.Base.Api.Models.Groups.Index
{
    [DataContract]
    public class Request : App.Platform.Api.RequestMessage
    {
        public Request() { }

        [DataMember(Name = "unified_filters")]
        public UnifiedFiltersHash UnifiedFilters { get; set; }

        [DataMember(Name = "unified_sorting")]
        public UnifiedSortingHash UnifiedSorting { get; set; }

        [DataMember(Name = "limit")]
        public LimitHash Limit { get; set; }

        [DataContract]
        public class UnifiedFiltersHash
        {
            public UnifiedFiltersHash() { }

            /// <summary>
            /// long? rather than long, so a filter hash can omit the id instead of sending 0.
            /// </summary>
            [DataMember(Name="id")]
            public long? Id { get; set; }

            [DataMember(Name="fulltext")]
            public string Fulltext { get; set; }

            /// <summary>
            /// Clients, Trainers, Generic and Disabled are separate bool? flags, each with an unset
            /// state apart from true and false.
            /// </summary>
            [DataMember(Name="clients")]
            public bool? Clients { get; set; }

            [DataMember(Name="trainers")]
            public bool? Trainers { get; set; }

            [DataMember(Name="generic")]
            public bool? Generic { get; set; }

            [DataMember(Name="disabled")]
            public bool? Disabled { get; set; }
        }

        [DataContract]
        public class UnifiedSortingHash
        {
            public UnifiedSortingHash() { }

            /// <summary>
            /// Only a name key exists for sorting; its bool? value can likewise stay unset.
            /// </summary>
            [DataMember(Name="name")]
            public bool? Name { get; set; }
        }

        [DataContract]
        public class LimitHash
        {
            public LimitHash() {}

            /// <summary>
            /// Non-nullable, so a limit hash with no start holds 0; the same applies to Count.
            /// </summary>
            [DataMember(Name="start")]
            public long Start { get; set; }

            [DataMember(Name="count")]
            public long Count { get; set; }
        }
    }
}
