/*
 * Returns service working time lookup items, a shape separate from the index items, together with
 * a count deserialized beside the list.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

using App.Platform.Api;


namespace Member.Base.Api.Models.ServiceWorkingTimes.Lookup
{
    [DataContract]
    public class Response : ResponseMessage
    {
        public Response() { }
        [DataMember(Name = "service_working_times")]
        public List<Serialize.ServiceWorkingTime.Lookup> ServiceWorkingTimes { get; set; }
        [DataMember(Name = "count")]
        public long Count { get; set; }
    }
}
