/*
 * Returns a user object whose only member is a list of errors. The nested UserHash is its own
 * type, distinct from the request's.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

using App.Platform.Api;


namespace Member.Base.Api.Models.Sessions.SignUp
{
    [DataContract]
    public class Response : ResponseMessage
    {
        public Response() { }
        [DataMember(Name = "user")]
        public UserHash User { get; set; }

        [DataContract]
        public class UserHash
        {
            public UserHash() { }
            [DataMember(Name = "errors")]
            public List<Serialize.Error.Index> Errors { get; set; }
        }
    }
}
