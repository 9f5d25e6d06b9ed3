/*
 * Builds the query for listing service working times. Filters, a title sort flag and a start/count
 * window each sit in a nested contract under its own snake_case key.
 */
using System.Runtime.Serialization;

using App.Platform.Api;


namespace Member.Base.Api.Models.ServiceWorkingTimes.Index
{
    [DataContract]
    public class Request : RequestMessage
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
            /// Id and Disabled are strings rather than long or bool, so they go over the wire as
            /// text, while Editable and Standard are nullable bools.
            /// </summary>
            [DataMember(Name = "id")]
            public string Id { get; set; }
            [DataMember(Name = "fulltext")]
            public string Fulltext { get; set; }
            [DataMember(Name = "disabled")]
            public string Disabled { get; set; }
            [DataMember(Name = "editable")]
            public bool? Editable { get; set; }
            /// <summary>
            /// Standard appears only in this index filter; the Lookup request's filter has the same
            /// members without it.
            /// </summary>
            [DataMember(Name = "standard")]
            public bool? Standard { get; set; }
        }

        [DataContract]
        public class UnifiedSortingHash
        {
            public UnifiedSortingHash() { }
            [DataMember(Name = "title")]
            public bool? Title { get; set; }
        }

        [DataContract]
        public class LimitHash
        {
            public LimitHash() { }
            /// <summary>
            /// Both default to 0 and are always written, because they are not nullable.
            /// </summary>
            [DataMember(Name = "start")]
            public long Start { get; set; }
            [DataMember(Name = "count")]
            public long Count { get; set; }
        }
    }
}
