/*
 * Data-contract model for one location returned by the API. It maps snake_case JSON keys to
 * properties and derives a short uppercase code from the name.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.Location
{
    [DataContract]
    public class Index
    {
        /// <summary>
        /// For a multi-word name this takes the first letter of each of the first two words, so
        /// "north park" gives "NP"; a single word gives its first two letters, so "Downtown" gives
        /// "DO". Name must be non-null and, as a single word, at least two characters long.
        /// </summary>
        public string NameCode
        {
            get
            {
                var parts = Name.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length > 1)
                    return (parts[0].Substring(0, 1) + parts[1].Substring(0, 1)).ToUpper();
                return Name.Substring(0, 2).ToUpper();
            }
        }

        [DataMember(Name = "id")]
        public long Id { get; set; }

        /// <summary>
        /// Null marks a top-level location; Locations keeps only these.
        /// </summary>
        [DataMember(Name = "parent_id")]
        public long? ParentId { get; set; }

        [DataMember(Name = "hidden")]
        public bool Hidden { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "parent_name")]
        public string ParentName { get; set; }
    }
}
