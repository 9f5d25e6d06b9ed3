/*
 * Data-contract shape for a single announcement. It has the same fields as the list entry plus a
 * url, and a KindEnum of its own that serializes to the same four lowercase strings. Because the
 * two KindEnum types are distinct, moving a kind from an Index to a Show needs an explicit
 * conversion or cast.
 */
using System.Runtime.Serialization;
using NodaTime;

namespace Member.Base.Api.Models.Serialize.Announcement
{
    [DataContract]
    public class Show
    {
        public Show() { }

        [DataMember(Name = "id")]
        public long Id { get; set; }

        [DataMember(Name="name")]
        public string Name { get; set; }

        [DataMember(Name="sub_title")]
        public string SubTitle { get; set; }

        [DataMember(Name = "thumbnail_url")]
        public string ThumbnailUrl { get; set; }

        [DataMember(Name="description")]
        public string Description { get; set; }

        [DataMember(Name="kind")]
        public KindEnum Kind { get; set; }

        /// <summary>
        /// The only member Show has that Index lacks; it is a plain string with no format check
        /// here.
        /// </summary>
        [DataMember(Name="url")]
        public string Url { get; set; }

        [DataMember(Name = "starred")]
        public bool Starred { get; set; }

        /// <summary>
        /// Separate type from Index.KindEnum with the same wire strings; member order matches, so
        /// the underlying numbers match too.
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
