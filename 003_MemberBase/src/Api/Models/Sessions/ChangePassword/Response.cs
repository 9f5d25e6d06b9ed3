/*
 * Returns the same Password shape that the request sends, under the same user key.
 */
using System.Runtime.Serialization;

using App.Platform.Api;


namespace Member.Base.Api.Models.Sessions.ChangePassword
{
    [DataContract]
    public class Response : ResponseMessage
    {
        public Response() { }
        [DataMember(Name = "user")]
        public Serialize.User.Password User { get; set; }
    }
}
