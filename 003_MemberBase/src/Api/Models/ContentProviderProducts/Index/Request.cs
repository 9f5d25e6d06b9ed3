/*
 * Request shape for listing content provider products, made of three optional hashes (filters,
 * sorting, limit), each a nested data contract serialized under its own snake_case key. Each hash
 * is a reference property, so any of them can be left null as a whole. Inside the filter and
 * sorting hashes every field is bool?, which gives each one a third, unset state beside true and
 * false.
 */
using System;
using System.Runtime.Serialization;
using NodaTime;

namespace Member.Base.Api.Models.ContentProviderProducts.Index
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

            [DataMember(Name="purchased")]
            public bool? Purchased { get; set; }

            [DataMember(Name="inactive")]
            public bool? Inactive { get; set; }
        }

        [DataContract]
        public class UnifiedSortingHash
        {
            public UnifiedSortingHash() { }

            [DataMember(Name="name")]
            public bool? Name { get; set; }
        }

        [DataContract]
        public class LimitHash
        {
            public LimitHash() {}

            /// <summary>
            /// Start and Count are plain long, so a LimitHash that is present but lacks one of them
            /// holds 0 for it; for example a hash with only start 20 carries count 0.
            /// </summary>
            [DataMember(Name="start")]
            public long Start { get; set; }

            [DataMember(Name="count")]
            public long Count { get; set; }
        }
    }
}
