/*
 * Data-contract shape for an announcement list entry: id, titles, thumbnail, description, a
 * starred flag and a kind. Kind is a nested enum whose members serialize as the lowercase strings
 * given in EnumMember, not as their numeric values. Starred is a plain bool, so it always holds
 * true or false.
 */
using System;
using System.Runtime.Serialization;
using NodaTime;

namespace Member.Base.Api.Models.Serialize.Announcement
{
    [DataContract]
    public class Index
    {
        public Index() { }

        [DataMember(Name = "id")]
        public long Id { get; set; }

        [DataMember(Name="name")]
        public string Name { get; set; }

        [DataMember(Name="sub_title")]
        public string SubTitle { get; set; }

        [DataMember(Name = "thumbnail_url")]
        public string ThumbnailUrl { get; set; }

        /// <summary>
        /// Serialized through the EnumMember strings below, so a wire value outside "video", "pdf",
        /// "text" and "page" has no matching member.
        /// </summary>
        [DataMember(Name="kind")]
        public KindEnum Kind { get; set; }

        [DataMember(Name="description")]
        public string Description { get; set; }

        [DataMember(Name = "starred")]
        public bool Starred { get; set; }

        /// <summary>
        /// Nested in Index, so it is a separate type from the KindEnum nested in Show even though
        /// both have the same members.
        /// </summary>
        [DataContract]
        public enum KindEnum
        {
            [EnumMember(Value = "video")]
            Video,
            [EnumMember(Value = "pdf")]
            Pdf,
            [EnumMember(Value = "text")]
            Text,
            [EnumMember(Value = "page")]
            Page
        }
    }
}
