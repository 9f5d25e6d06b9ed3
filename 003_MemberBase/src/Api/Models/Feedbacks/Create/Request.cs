/*
 * Request that wraps a single feedback Form under the key "feedback".
 */
using System.Runtime.Serialization;

namespace Member.Base.Api.Models.Feedbacks.Create
{
    [DataContract]
    public class Request : App.Platform.Api.RequestMessage
    {
        [DataMember(Name = "feedback")]
        public Models.Serialize.Feedback.Form Feedback { get; set; }
    }
}
