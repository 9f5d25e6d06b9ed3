/*
 * Request that sends a user profile as a Profile Form under "user", the same type the show
 * response returns.
 */
using System.Runtime.Serialization;
using NodaTime;

namespace Member.Base.Api.Models.Profile.Update
{
    [DataContract]
    public class Request : App.Platform.Api.RequestMessage
    {
        public Request() { }

        [DataMember(Name = "user")]
        public Models.Serialize.Profile.Form User { get; set; }
    }
}
