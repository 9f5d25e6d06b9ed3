/*
 * Data-contract shape for a single assigned service package. It has the same fields as the list
 * entry, but nests the fuller ServicePackage Show type instead of the Index one. Its credit counts
 * and nullable expiry behave the same way.
 */
using System.Runtime.Serialization;
using NodaTime;
using Member.Base.Api.Models.Serialize.ServicePackage;

namespace Member.Base.Api.Models.Serialize.ClientServicePackage
{
    [DataContract]
    public class Show
    {
        public Show() { }

        [DataMember(Name="id")]
        public long Id { get; set; }

        [DataMember(Name="assigned_at")]
        public Instant AssignedAt { get; set; }

        [DataMember(Name="expires_at")]
        public Instant? ExpiresAt { get; set; }

        [DataMember(Name="total_credits")]
        public long TotalCredits { get; set; }

        [DataMember(Name="used_credits")]
        public long UsedCredits { get; set; }

        [DataMember(Name="refunded")]
        public bool Refunded { get; set; }

        /// <summary>
        /// The only difference from ClientServicePackage.Index: the nested package uses the Show
        /// shape.
        /// </summary>
        [DataMember(Name="service_package")]
        public Models.Serialize.ServicePackage.Show ServicePackage { get; set; }
    }
}
