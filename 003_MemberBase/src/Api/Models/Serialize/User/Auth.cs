/*
 * Describes the signed-in user record that the session auth and account switch responses carry.
 * DataMember attributes map each property to a snake_case contract name, and the nested TypeEnum
 * names the user's role.
 */
using System.Runtime.Serialization;


namespace Member.Base.Api.Models.Serialize.User
{
    [DataContract]
    public class Auth
    {
        public Auth() { }
        [DataMember(Name = "id")]
        public long Id { get; set; }
        [DataMember(Name = "alt_id")]
        public string AltId { get; set; }
        [DataMember(Name = "club_id")]
        public long ClubId { get; set; }
        [DataMember(Name = "name")]
        public string Name { get; set; }
        [DataMember(Name = "email")]
        public string Email { get; set; }
        [DataMember(Name = "image_url")]
        public string ImageUrl { get; set; }
        [DataMember(Name = "cover_photo_url")]
        public string CoverPhotoUrl { get; set; }
        [DataMember(Name = "type")]
        public TypeEnum Type { get; set; }
        [DataMember(Name = "home_location_id")]
        public long? HomeLocationId { get; set; }
        [DataMember(Name = "club_name")]
        public string ClubName { get; set; }
        [DataMember(Name = "access_pin")]
        public string AccessPin { get; set; }

        [DataContract]
        public enum TypeEnum
        {
            [EnumMember(Value = "Client")]
            Client,
            [EnumMember(Value = "Trainer")]
            Trainer,
            [EnumMember(Value = "Manager")]
            Manager
        }
    }
}
