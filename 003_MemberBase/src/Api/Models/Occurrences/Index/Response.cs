using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using NodaTime;
using Member.Base.Api.Models.Serialize.Occurrence;

namespace Member.Base.Api.Models.Occurrences.Index
{
    [DataContract]
    public class Response : App.Platform.Api.ResponseMessage
    {
        public Response() { }

        /// <summary>
        /// Holds one page when a limit is sent.
        /// </summary>
        [DataMember(Name="occurrences")]
        public List<Models.Serialize.Occurrence.Index> Occurrences { get; set; }


        /// <summary>
        /// The number of records that met the specfied filters. This may be different to the length of the
        /// occurrences list is the limit hash is defined.
        /// </summary>
        [DataMember(Name = "count")]
        public long Count { get; set; }
    }
}
