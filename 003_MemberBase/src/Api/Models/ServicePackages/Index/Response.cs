/*
 * Returns a page of service package summaries with a count that is deserialized on its own rather
 * than taken from the list length.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

using App.Platform.Api;


namespace Member.Base.Api.Models.ServicePackages.Index
{
    [DataContract]
    public class Response : ResponseMessage
    {
        public Response() { }
        [DataMember(Name = "service_packages")]
        public List<Serialize.ServicePackage.Index> ServicePackages { get; set; }
        [DataMember(Name = "count")]
        public long Count { get; set; }
    }
}
