/*
 * Request type with no members of its own; only the platform RequestMessage base gets serialized.
 */
using System;
using System.Runtime.Serialization;

namespace Member.Base.Api.Models.Countries.Index
{
    [DataContract]
    public class Request : App.Platform.Api.RequestMessage
    {
        public Request() { }
    }
}
