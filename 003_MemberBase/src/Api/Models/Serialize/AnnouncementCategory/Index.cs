/*
 * Data-contract shape for an announcement category entry: title, description, colour, logo URL, a
 * priority and three plain bool flags. The flags and the priority are non-nullable, so each always
 * serializes with a value, false or 0 when never set.
 */
using System;
using System.Runtime.Serialization;
using NodaTime;

namespace Member.Base.Api.Models.Serialize.AnnouncementCategory
{
    [DataContract]
    public class Index
    {
        public Index() { }

        [DataMember(Name = "id")]
        public long Id { get; set; }

        [DataMember(Name="title")]
        public string Title { get; set; }

        [DataMember(Name="description")]
        public string Description { get; set; }

        /// <summary>
        /// Colour is kept as an opaque string; this type neither parses nor checks it.
        /// </summary>
        [DataMember(Name="colour")]
        public string Colour { get; set; }

        [DataMember(Name="disabled")]
        public bool Disabled { get; set; }

        [DataMember(Name = "is_overall_category")]
        public bool IsOverallCategory { get; set; }

        /// <summary>
        /// long with no range or ordering rule enforced here.
        /// </summary>
        [DataMember(Name = "priority")]
        public long Priority { get; set; }

        [DataMember(Name = "logo_url")]
        public string LogoUrl { get; set; }

        [DataMember(Name = "starred")]
        public bool Starred { get; set; }
    }
}
