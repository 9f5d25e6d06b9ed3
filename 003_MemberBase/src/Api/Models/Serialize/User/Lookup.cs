/*
 * Carries a short user summary of id, name, description and image URL, each mapped to a snake_case
 * contract name, with no logic in any member.
 */
using System.Runtime.Serialization;


namespace Member.Base.Api.Models.Serialize.User
{
    [DataContract]
    public class Lookup
    {
        public Lookup() { }
        [DataMember(Name = "id")]
        public long Id { get; set; }
        [DataMember(Name = "name")]
        public string Name { get; set; }
        [DataMember(Name = "description")]
        public string Description { get; set; }
        [DataMember(Name = "image_url")]
        public string ImageUrl { get; set; }
    }
}
