/*
 * Sends a list of purchase forms with success and failure URLs and a target user id, which is
 * nullable so it can be left unset.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

using App.Platform.Api;


namespace Member.Base.Api.Models.Shop.Purchase
{
    [DataContract]
    public class Request : RequestMessage
    {
        public Request() { }
        [DataMember(Name = "success_url")]
        public string SuccessUrl { get; set; }
        [DataMember(Name = "failure_url")]
        public string FailureUrl { get; set; }
        [DataMember(Name = "target_user_id")]
        public long? TargetUserId { get; set; }
        [DataMember(Name = "purchases")]
        public List<Serialize.Purchase.Form> Purchases { get; set; }
    }
}
