/*
 * Builds the query for listing service categories. It has optional filters by name and member-app
 * visibility, a sort flag on name, and a start/count window, each a nested contract sent under its
 * own snake_case key.
 */
using System.Runtime.Serialization;

using App.Platform.Api;


namespace Member.Base.Api.Models.ServiceCategories.Index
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
            [DataMember(Name = "name")]
            public string Name { get; set; }
            [DataMember(Name = "show_in_member_app")]
            public bool? ShowInMemberApp { get; set; }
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
            /// Start and Count are plain longs, so a LimitHash that is created but not filled in
            /// sends 0 for both rather than leaving them out.
            /// </summary>
            [DataMember(Name = "start")]
            public long Start { get; set; }
            [DataMember(Name = "count")]
            public long Count { get; set; }
        }
    }
}
