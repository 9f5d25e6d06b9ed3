/*
 * Response that adds one list of serialized confirmation Index entries, under the key
 * "confirmations", to the platform ResponseMessage base.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using NodaTime;

namespace Member.Base.Api.Models.Confirmations.Index
{
    [DataContract]
    public class Response : App.Platform.Api.ResponseMessage
    {
        public Response() { }

        /// <summary>
        /// The list is not created by the constructor, so it stays null until a caller assigns it.
        /// </summary>
        [DataMember(Name = "confirmations")]
        public List<Models.Serialize.Confirmation.Index> Confirmations { get; set; }
    }
}
