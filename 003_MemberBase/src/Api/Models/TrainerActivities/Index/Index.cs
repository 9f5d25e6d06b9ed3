/*
 * Defines the request and response bodies for listing trainer activities. The request puts a
 * client id at the top level, next to nested filters and paging. The response returns one page of
 * activities plus a separate count.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using App.Platform.Api;

namespace Member.Base.Api.Models.TrainerActivities.Index
{
    [DataContract]
    public class Request : RequestMessage {
        public Request(){}

        /// <summary>
        /// ClientId sits outside unified_filters, so it goes out as its own top-level key.
        /// </summary>
        [DataMember(Name = "client_id")]
        public long? ClientId { get; set; }

        [DataMember(Name = "unified_filters")]
        public UnifiedFiltersHash UnifiedFilters { get; set; }

        [DataMember(Name = "limit")]
        public LimitHash Limit { get; set; }

        [DataContract]
        public class UnifiedFiltersHash
        {
            public UnifiedFiltersHash() { }

            [DataMember(Name = "trainer_id")]
            public long? TrainerId { get; set; }

            [DataMember(Name = "location_id")]
            public long? LocationId { get; set; }

            [DataMember(Name = "service_id")]
            public long? ServiceId { get; set; }

            [DataMember(Name = "service_category_id")]
            public long? ServiceCategoryId { get; set; }

            /// <summary>
            /// Single and Starred are nullable flags; null leaves the value unset rather than
            /// false.
            /// </summary>
            [DataMember(Name = "single")]
            public bool? Single { get; set; }

            [DataMember(Name = "starred")]
            public bool? Starred { get; set; }
        }

        [DataContract]
        public class LimitHash
        {
            /// <summary>
            /// Both paging fields are non-nullable longs, so an unset field is sent as 0. For
            /// example, a LimitHash with only Count = 20 goes out with start 0.
            /// </summary>
            public LimitHash() { }

            [DataMember(Name = "start")]
            public long Start { get; set; }

            [DataMember(Name = "count")]
            public long Count { get; set; }
        }
    }

    [DataContract]
    public class Response : ResponseMessage {
        public Response(){}

        [DataMember(Name = "trainer_activities")]
        public List<Serialize.TrainerActivity.Index> TrainerActivities { get; set; }

        /// <summary>
        /// Count is a field of its own, separate from the list's length.
        /// </summary>
        [DataMember(Name = "count")]
        public long Count { get; set; }
    }
}
