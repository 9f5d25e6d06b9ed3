/*
 * Returns a star form under the same key and type as the request.
 */
using System.Runtime.Serialization;

using App.Platform.Api;


namespace Member.Base.Api.Models.Stars.Touch
{
    [DataContract]
    public class Response : ResponseMessage
    {
        public Response() { }
        [DataMember(Name = "star")]
        public Serialize.Star.Form Star { get; set; }
    }
}
