/*
 * Returns one page of service categories together with count, a long deserialized alongside the
 * list rather than computed from its length.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

using App.Platform.Api;


namespace Member.Base.Api.Models.ServiceCategories.Index
{
    [DataContract]
    public class Response : ResponseMessage
    {
        public Response() { }
        [DataMember(Name = "service_categories")]
        public List<Serialize.ServiceCategory.Index> ServiceCategories { get; set; }
        [DataMember(Name = "count")]
        public long Count { get; set; }
    }
}
