/*
 * Defines the request and response bodies for listing trainers. The request sends an optional
 * client id, a nested filter object and paging. The response returns one page of trainers with a
 * separate count.
 */
using System.Runtime.Serialization;
using App.Platform.Api;
using System.Collections.Generic;

namespace Member.Base.Api.Models.Trainers.Index
{
    [DataContract]
    public class Request : RequestMessage {
        public Request(){}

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

            /// <summary>
            /// The type is a single nullable long, so only one id can be sent under this plural
            /// key. The same holds for trainer_activity_location_ids below.
            /// </summary>
            [DataMember(Name = "location_ids")]
            public long? LocationIds { get; set; }

            [DataMember(Name = "trainer_activity_location_ids")]
            public long? TrainerActivityLocationIds { get; set; }

            [DataMember(Name = "service_category_id")]
            public long? ServiceCategoryId { get; set; }

            [DataMember(Name = "service_working_time_id")]
            public long? ServiceWorkingTimeId { get; set; }

            [DataMember(Name = "service_id")]
            public long? ServiceId { get; set; }

            /// <summary>
            /// Disabled and IndividualTrainers are nullable, so null leaves them unset instead of
            /// sending false.
            /// </summary>
            [DataMember(Name = "disabled")]
            public bool? Disabled { get; set; }

            /// <summary>
            /// Fulltext is a free-text string, separate from the id filters.
            /// </summary>
            [DataMember(Name = "fulltext")]
            public string Fulltext { get; set; }

            [DataMember(Name = "individual_trainers")]
            public bool? IndividualTrainers { get; set; }
        }

        [DataContract]
        public class LimitHash
        {
            public LimitHash() { }

            /// <summary>
            /// Start and Count are non-nullable, so an unset field is sent as 0.
            /// </summary>
            [DataMember(Name = "start")]
            public long Start { get; set; }

            [DataMember(Name = "count")]
            public long Count { get; set; }
        }
    }

    [DataContract]
    public class Response : ResponseMessage {
        public Response(){}

        [DataMember(Name = "trainers")]
        public List<Serialize.Trainer.Index> Trainers { get; set; }

        /// <summary>
        /// Count is set apart from the list and need not equal Trainers.Count.
        /// </summary>
        [DataMember(Name = "count")]
        public long Count { get; set; }
    }
}
