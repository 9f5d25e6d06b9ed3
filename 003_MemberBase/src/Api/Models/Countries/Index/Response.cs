/*
 * Response listing countries as serialized Country Index entries under "countries"; it declares no
 * constructor, so the implicit parameterless one is used.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using NodaTime;

namespace Member.Base.Api.Models.Countries.Index
{
    [DataContract]
    public class Response : App.Platform.Api.ResponseMessage
    {
        [DataMember(Name = "countries")]
        public List<Models.Serialize.Country.Index> Countries { get; set; }
    }
}
