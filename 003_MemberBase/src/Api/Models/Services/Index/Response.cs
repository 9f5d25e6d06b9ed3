/*
 * Returns a page of service index items with a count that is deserialized separately rather than
 * taken from the list length.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

using App.Platform.Api;


namespace Member.Base.Api.Models.Services.Index
{
    [DataContract]
    public class Response : ResponseMessage
    {
        public Response() { }
        [DataMember(Name = "services")]
        public List<Serialize.Service.Index> Services { get; set; }
        [DataMember(Name = "count")]
        public long Count { get; set; }
    }
}
