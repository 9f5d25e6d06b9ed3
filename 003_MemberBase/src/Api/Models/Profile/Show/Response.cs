/*
 * Response carrying a user profile as a serialized Profile Form under the key "user".
 */
using System.Runtime.Serialization;
using NodaTime;
using Member.Base.Api.Models.Serialize.Profile;

namespace Member.Base.Api.Models.Profile.Show
{
    [DataContract]
    public class Response : App.Platform.Api.ResponseMessage
    {
        public Response() { }

        [DataMember(Name = "user")]
        public Models.Serialize.Profile.Form User { get; set; }
    }
}
