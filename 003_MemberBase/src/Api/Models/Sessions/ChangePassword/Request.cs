/*
 * Sends the current, new and confirmation passwords wrapped under the user key.
 */
using System.Runtime.Serialization;

using App.Platform.Api;


namespace Member.Base.Api.Models.Sessions.ChangePassword
{
    [DataContract]
    public class Request : RequestMessage
    {
        public Request() { }
        [DataMember(Name = "user")]
        public Serialize.User.Password User { get; set; }
    }
}
