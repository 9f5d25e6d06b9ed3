/*
 * Wraps a single service package detail object under the service_package key of the response.
 */
using System.Runtime.Serialization;

using App.Platform.Api;


namespace Member.Base.Api.Models.ServicePackages.Show
{
    [DataContract]
    public class Response : ResponseMessage
    {
        public Response() { }
        [DataMember(Name = "service_package")]
        public Serialize.ServicePackage.Show ServicePackage { get; set; }
    }
}
