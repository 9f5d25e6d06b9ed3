/*
 * Defines the request and response bodies for listing tags. The request carries optional filters,
 * sorting and paging, each as a nested object. The response returns one page of tags together with
 * a separate count.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using App.Platform.Api;

namespace Member.Base.Api.Models.Tags.Index
{
    [DataContract]
    public class Request : RequestMessage {
        public Request(){}

        /// <summary>
        /// When the announcement category filter is null, no category is given to filter by.
        /// </summary>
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

            [DataMember(Name = "announcement_category_id")]
            public long? AnnouncementCategoryId { get; set; }
        }

        [DataContract]
        public class UnifiedSortingHash
        {
            public UnifiedSortingHash() { }

            /// <summary>
            /// Name is a nullable flag, so it has three states: unset, true or false.
            /// </summary>
            [DataMember(Name = "name")]
            public bool? Name { get; set; }
        }

        /// <summary>
        /// Start and Count are plain longs, so a LimitHash that is sent always carries both. A
        /// field left unset goes out as 0.
        /// </summary>
        [DataContract]
        public class LimitHash
        {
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

        [DataMember(Name = "tags")]
        public List<Serialize.Tag.Index> Tags { get; set; }

        /// <summary>
        /// Count is sent apart from the list, so it need not equal Tags.Count.
        /// </summary>
        [DataMember(Name = "count")]
        public long Count { get; set; }
    }
}
