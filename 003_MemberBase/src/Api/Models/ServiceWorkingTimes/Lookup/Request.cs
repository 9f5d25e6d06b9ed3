/*
 * Builds the lookup query for service working times. It matches the index query except that its
 * filter has no standard member, and the filters, title sorting and start/count window each sit in
 * a nested contract.
 */
using System.Runtime.Serialization;

using App.Platform.Api;


namespace Member.Base.Api.Models.ServiceWorkingTimes.Lookup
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
            /// Id and Disabled are strings while Editable is a nullable bool, so an unset Editable
            /// stays null instead of false.
            /// </summary>
            [DataMember(Name = "id")]
            public string Id { get; set; }
            [DataMember(Name = "fulltext")]
            public string Fulltext { get; set; }
            [DataMember(Name = "disabled")]
            public string Disabled { get; set; }
            [DataMember(Name = "editable")]
            public bool? Editable { get; set; }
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
            /// Plain longs, so an unset window sends Start 0 and Count 0.
            /// </summary>
            [DataMember(Name = "start")]
            public long Start { get; set; }
            [DataMember(Name = "count")]
            public long Count { get; set; }
        }
    }
}
