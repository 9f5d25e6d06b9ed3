using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using NodaTime;
using Member.Base.Api.Models.Serialize.ContentProviderProduct;

namespace Member.Base.Api.Models.ContentProviderProducts.Index
{
    [DataContract]
    public class Response : App.Platform.Api.ResponseMessage
    {
        public Response() { }

        /// <summary>
        /// Holds one page when a limit is sent, so it can be shorter than Count.
        /// </summary>
        [DataMember(Name="content_provider_products")]
        public List<Models.Serialize.ContentProviderProduct.Index> ContentProviderProducts { get; set; }


        /// <summary>
        /// The number of records that met the specfied filters. This may be different to the length of the
        /// content_provider_products list is the limit hash is defined.
        /// </summary>
        [DataMember(Name = "count")]
        public long Count { get; set; }
    }
}
