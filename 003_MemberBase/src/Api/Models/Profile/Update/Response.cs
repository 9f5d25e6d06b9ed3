/*
 * Response returning the Profile Form under "user", the same shape as the update request.
 */
using System.Runtime.Serialization;

namespace Member.Base.Api.Models.Profile.Update
{
    [DataContract]
    public class Response : App.Platform.Api.ResponseMessage
    {
        public Response() { }

        [DataMember(Name="user")]
        public Models.Serialize.Profile.Form User { get; set; }
    }
}
