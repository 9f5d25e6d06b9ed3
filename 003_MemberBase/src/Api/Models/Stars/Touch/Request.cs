/*
 * Sends one star form under the star key.
 */
using System.Runtime.Serialization;

using App.Platform.Api;


namespace Member.Base.Api.Models.Stars.Touch
{
    [DataContract]
    public class Request : RequestMessage
    {
        public Request() { }
        [DataMember(Name = "star")]
        public Serialize.Star.Form Star { get; set; }
    }
}
