/*
 * Returns the same user, club, identity and users members as the session auth response, so code
 * reading either reply can treat them alike.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

using App.Platform.Api;


namespace Member.Base.Api.Models.Sessions.SwitchAccount
{
    [DataContract]
    public class Response : ResponseMessage
    {
        public Response() { }
        [DataMember(Name = "user")]
        public Serialize.User.Auth User { get; set; }
        [DataMember(Name = "club")]
        public Serialize.Club.Auth Club { get; set; }
        [DataMember(Name = "identity")]
        public Serialize.Identity.Auth Identity { get; set; }
        [DataMember(Name = "users")]
        public List<Serialize.User.Auth> Users { get; set; }
    }
}
