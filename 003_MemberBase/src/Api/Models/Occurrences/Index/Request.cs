/*
 * Request shape for listing occurrences: an optional filter hash, an optional start/count limit
 * hash and a top-level nullable client id. Since and Till in the filter hash are non-nullable
 * NodaTime Instant values, so a present filter hash always carries both, while every other filter
 * is nullable and may stay unset. A client id can be supplied in two places, at the top level and
 * inside the filter hash, and the two properties are independent.
 */
using System;
using System.Runtime.Serialization;
using NodaTime;

namespace Member.Base.Api.Models.Occurrences.Index
{
    [DataContract]
    public class Request : App.Platform.Api.RequestMessage
    {
        public Request() { }

        [DataMember(Name = "unified_filters")]
        public UnifiedFiltersHash UnifiedFilters { get; set; }

        [DataMember(Name = "limit")]
        public LimitHash Limit { get; set; }

        /// <summary>
        /// Top-level client id, serialized separately from the client_id inside the filter hash.
        /// </summary>
        [DataMember(Name = "client_id")]
        public long? ClientId { get; set; }

        [DataContract]
        public class UnifiedFiltersHash
        {
            public UnifiedFiltersHash() { }

            /// <summary>
            /// Instant is a value type, so Since and Till hold a value even when the sender leaves
            /// them out, namely default(Instant).
            /// </summary>
            [DataMember(Name="since")]
            public Instant Since { get; set; }

            [DataMember(Name="till")]
            public Instant Till { get; set; }

            /// <summary>
            /// Same key name as the top-level client id, but it belongs to the nested filter object
            /// and is a distinct property.
            /// </summary>
            [DataMember(Name="client_id")]
            public long? ClientId { get; set; }

            [DataMember(Name="location_id")]
            public long? LocationId { get; set; }

            [DataMember(Name="service_id")]
            public long? ServiceId { get; set; }

            [DataMember(Name="service_category_id")]
            public long? ServiceCategoryId { get; set; }

            /// <summary>
            /// Starred, VisibleOnSchedule and Individual are bool?, each with an unset state beside
            /// true and false.
            /// </summary>
            [DataMember(Name="starred")]
            public bool? Starred { get; set; }

            [DataMember(Name="visible_on_schedule")]
            public bool? VisibleOnSchedule { get; set; }

            [DataMember(Name="individual")]
            public bool? Individual { get; set; }
        }

        [DataContract]
        public class LimitHash
        {
            public LimitHash() {}

            /// <summary>
            /// Start and Count are plain long, so a limit hash missing either of them carries 0 for
            /// it.
            /// </summary>
            [DataMember(Name="start")]
            public long Start { get; set; }

            [DataMember(Name="count")]
            public long Count { get; set; }
        }
    }
}
