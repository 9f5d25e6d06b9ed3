/*
 * Defines the bodies for fetching one trainer; the response wraps a single trainer.
 */
using System.Runtime.Serialization;
using App.Platform.Api;

namespace Member.Base.Api.Models.Trainers.Show
{
    /// <summary>
    /// The request declares no data members of its own.
    /// </summary>
    [DataContract]
    public class Request : RequestMessage {
        public Request(){}
    }

    [DataContract]
    public class Response : ResponseMessage {
        public Response(){}

        [DataMember(Name = "trainer")]
        public Serialize.Trainer.Show Trainer { get; set; }
    }
}
