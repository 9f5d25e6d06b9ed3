/*
 * Defines the request and response bodies for listing workouts. The request carries optional
 * full-text and starred filters, paging, and title sorting, each as a nested object. The response
 * returns one page of workouts and a separate count.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using App.Platform.Api;

namespace Member.Base.Api.Models.Workouts.Index
{
    [DataContract]
    public class Request : RequestMessage {
        public Request(){}

        [DataMember(Name = "unified_filters")]
        public UnifiedFiltersHash UnifiedFilters { get; set; }

        /// <summary>
        /// The paging fields are non-nullable longs, so a LimitHash always sends start and count,
        /// with 0 for any left unset.
        /// </summary>
        [DataMember(Name = "limit")]
        public LimitHash Limit { get; set; }

        [DataMember(Name = "unified_sorting")]
        public UnifiedSortingHash UnifiedSorting { get; set; }

        [DataContract]
        public class UnifiedFiltersHash
        {
            public UnifiedFiltersHash() { }

            [DataMember(Name = "fulltext")]
            public string Fulltext { get; set; }

            /// <summary>
            /// Starred is nullable, so null leaves the filter unset rather than sending false.
            /// </summary>
            [DataMember(Name = "starred")]
            public bool? Starred { get; set; }
        }

        [DataContract]
        public class LimitHash
        {
            public LimitHash() { }

            [DataMember(Name = "start")]
            public long Start { get; set; }

            [DataMember(Name = "count")]
            public long Count { get; set; }
        }

        [DataContract]
        public class UnifiedSortingHash
        {
            public UnifiedSortingHash() { }

            /// <summary>
            /// Title is a nullable flag, so sorting by title can be unset, true or false.
            /// </summary>
            [DataMember(Name = "title")]
            public bool? Title { get; set; }
        }
    }

    [DataContract]
    public class Response : ResponseMessage {
        public Response(){}

        [DataMember(Name = "workouts")]
        public List<Serialize.Workout.Index> Workouts { get; set; }

        /// <summary>
        /// Count is sent apart from the list and need not equal Workouts.Count.
        /// </summary>
        [DataMember(Name = "count")]
        public long Count { get; set; }
    }
}
