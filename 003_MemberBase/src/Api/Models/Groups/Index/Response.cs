using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using NodaTime;
using Member.Base.Api.Models.Serialize.Group;

namespace Member.Base.Api.Models.Groups.Index
{
    [DataContract]
    public class Response : App.Platform.Api.ResponseMessage
    {
        public Response() { }

        /// <summary>
        /// Holds one page when a limit is sent, so it can be shorter than Count.
        /// </summary>
        [DataMember(Name="groups")]
        public List<Models.Serialize.Group.Index> Groups { get; set; }


        /// <summary>
        /// The number of records that met the specfied filters. This may be different to the length of the
        /// groups list is the limit hash is defined.
        /// </summary>
        [DataMember(Name = "count")]
        public long Count { get; set; }
    }
}
