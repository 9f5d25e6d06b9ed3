/*
 * Response returning a feedback Form, the same type the create request sends, under the same
 * "feedback" key.
 */
using System.Runtime.Serialization;
using Member.Base.Api.Models.Serialize.Feedback;

namespace Member.Base.Api.Models.Feedbacks.Create
{
    [DataContract]
    public class Response : App.Platform.Api.ResponseMessage
    {
        [DataMember(Name = "feedback")]
        public Models.Serialize.Feedback.Form Feedback { get; set; }
    }
}
