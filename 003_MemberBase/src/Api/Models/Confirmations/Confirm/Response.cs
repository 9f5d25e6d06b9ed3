/*
 * Declares a data-contract response type that adds no members of its own, so its serialized form
 * holds only what the platform ResponseMessage base contributes.
 */
using System.Runtime.Serialization;
using Member.Base.Api.Models.Serialize.ContentProviderProduct;

namespace Member.Base.Api.Models.Confirmations.Confirm
{
    [DataContract]
    public class Response : App.Platform.Api.ResponseMessage
    {
        public Response() { }
    }
}
