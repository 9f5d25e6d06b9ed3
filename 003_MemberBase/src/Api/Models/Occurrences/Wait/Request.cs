/*
 * Request with a single nullable client id member that can be left unset.
 */
using System.Runtime.Serialization;

namespace Member.Base.Api.Models.Occurrences.Wait
{
    [DataContract]
    public class Request : App.Platform.Api.RequestMessage
    {
        public Request() { }

        [DataMember(Name = "client_id")]
        public long? ClientId { get; set; }
    }
}
