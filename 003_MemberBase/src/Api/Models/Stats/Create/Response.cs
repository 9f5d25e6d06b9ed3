/*
 * Adds no members, so only base response data comes back.
 */
using System.Runtime.Serialization;
using App.Platform.Api;


namespace Member.Base.Api.Models.Stats.Create
{
    [DataContract]
    public class Response : ResponseMessage
    {
        public Response() { }
    }
}
