/*
 * Data-contract shape for an activity category entry with id, name, description and logo URL. The
 * URL is a plain string and is not validated by this type.
 */
using System;
using System.Runtime.Serialization;
using NodaTime;

namespace Member.Base.Api.Models.Serialize.ActivityCategory
{
    [DataContract]
    public class Index
    {
        public Index() { }

        [DataMember(Name = "id")]
        public long Id { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "description")]
        public string Description { get; set; }

        [DataMember(Name = "logo_url")]
        public string LogoUrl { get; set; }
    }
}
