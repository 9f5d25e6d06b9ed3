/*
 * Request whose only member is an optional client id; a null ClientId leaves that value unset.
 */
using System.Runtime.Serialization;

namespace Member.Base.Api.Models.Occurrences.Cancel
{
    [DataContract]
    public class Request : App.Platform.Api.RequestMessage
    {
        public Request() { }

        [DataMember(Name = "client_id")]
        public long? ClientId { get; set; }
    }
}
