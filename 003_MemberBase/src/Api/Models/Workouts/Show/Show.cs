/*
 * Defines the bodies for fetching one workout; the response wraps a single workout.
 */
using System.Runtime.Serialization;
using App.Platform.Api;

namespace Member.Base.Api.Models.Workouts.Show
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

        [DataMember(Name = "workout")]
        public Serialize.Workout.Show Workout { get; set; }
    }
}
