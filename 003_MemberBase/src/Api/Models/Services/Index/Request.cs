/*
 * Builds the query for listing services. It has nullable id filters for activity category,
 * trainer, location, service category and service working time, a free text filter and a starred
 * flag, with sorting by name and a start/count window.
 */
using System.Runtime.Serialization;

using App.Platform.Api;


namespace Member.Base.Api.Models.Services.Index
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
            /// Every id filter is a nullable long, so any subset can be set; for example, setting
            /// only TrainerId to 5 leaves the other ids null.
            /// </summary>
            [DataMember(Name = "activity_category_id")]
            public long? ActivityCategoryId { get; set; }
            [DataMember(Name = "trainer_id")]
            public long? TrainerId { get; set; }
            [DataMember(Name = "location_id")]
            public long? LocationId { get; set; }
            [DataMember(Name = "service_category_id")]
            public long? ServiceCategoryId { get; set; }
            [DataMember(Name = "service_working_time_id")]
            public long? ServiceWorkingTimeId { get; set; }
            [DataMember(Name = "fulltext")]
            public string Fulltext { get; set; }
            /// <summary>
            /// Nullable, so leaving it unset differs from false.
            /// </summary>
            [DataMember(Name = "starred")]
            public bool? Starred { get; set; }
        }

        [DataContract]
        public class UnifiedSortingHash
        {
            public UnifiedSortingHash() { }
            [DataMember(Name = "name")]
            public bool? Name { get; set; }
        }

        [DataContract]
        public class LimitHash
        {
            public LimitHash() { }
            /// <summary>
            /// Not nullable, so a LimitHash created without values sends start 0 and count 0.
            /// </summary>
            [DataMember(Name = "start")]
            public long Start { get; set; }
            [DataMember(Name = "count")]
            public long Count { get; set; }
        }
    }
}
