/*
 * Response returning one occurrence as a serialized Occurrence Form under the key "occurrence".
 */
using System.Runtime.Serialization;
using NodaTime;

namespace Member.Base.Api.Models.Occurrences.Show
{
    [DataContract]
    public class Response : App.Platform.Api.ResponseMessage
    {
        public Response() { }

        [DataMember(Name = "occurrence")]
        public Models.Serialize.Occurrence.Form Occurrence { get; set; }
    }
}
