/*
 * Sends a new user's name and email nested under the user key; there is no password member here.
 */
using System.Runtime.Serialization;

using App.Platform.Api;


namespace Member.Base.Api.Models.Sessions.SignUp
{
    [DataContract]
    public class Request : RequestMessage
    {
        public Request() { }
        [DataMember(Name = "user")]
        public UserHash User { get; set; }


        /// <summary>
        /// A separate type from the response's UserHash of the same name, which holds errors
        /// instead.
        /// </summary>
        [DataContract]
        public class UserHash
        {
            public UserHash() { }
            [DataMember(Name = "name")]
            public string Name { get; set; }
            [DataMember(Name = "email")]
            public string Email { get; set; }

        }
    }
}
