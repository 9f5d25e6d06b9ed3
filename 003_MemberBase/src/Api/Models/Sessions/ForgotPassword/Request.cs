/*
 * Sends only an email address, nested in a UserHash under the user key. This UserHash is a
 * separate type from the SignUp UserHash despite the shared name.
 */
using System.Runtime.Serialization;

using App.Platform.Api;


namespace Member.Base.Api.Models.Sessions.ForgotPassword
{
    [DataContract]
    public class Request : RequestMessage
    {
        public Request() { }
        [DataMember(Name = "user")]
        public UserHash User { get; set; }


        [DataContract]
        public class UserHash
        {
            public UserHash() { }
            [DataMember(Name = "email")]
            public string Email { get; set; }
        }
    }
}
