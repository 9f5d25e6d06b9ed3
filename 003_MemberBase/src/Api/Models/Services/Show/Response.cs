/*
 * Wraps one service detail object under the service key of the response.
 */
using System.Runtime.Serialization;

using App.Platform.Api;


namespace Member.Base.Api.Models.Services.Show
{
    [DataContract]
    public class Response : ResponseMessage
    {
        public Response() { }
        [DataMember(Name = "service")]
        public Serialize.Service.Show Service { get; set; }
    }
}
