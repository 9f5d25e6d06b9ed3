/*
 * Data-contract shape for a service package assigned to a client, holding assignment and expiry
 * instants, credit counts, a refunded flag and a nested ServicePackage Index. The type stores
 * total and used credits but no balance, so any balance has to be computed from the two; for
 * example 10 total and 3 used give a difference of 7.
 */
using System;
using System.Runtime.Serialization;
using NodaTime;
using Member.Base.Api.Models.Serialize.ServicePackage;

namespace Member.Base.Api.Models.Serialize.ClientServicePackage
{
    [DataContract]
    public class Index
    {
        public Index() { }

        [DataMember(Name="id")]
        public long Id { get; set; }

        [DataMember(Name="assigned_at")]
        public Instant AssignedAt { get; set; }

        /// <summary>
        /// Nullable Instant, unlike AssignedAt, so a package can have no expiry.
        /// </summary>
        [DataMember(Name="expires_at")]
        public Instant? ExpiresAt { get; set; }

        [DataMember(Name="total_credits")]
        public long TotalCredits { get; set; }

        /// <summary>
        /// Plain long like TotalCredits; nothing here stops it from exceeding the total.
        /// </summary>
        [DataMember(Name="used_credits")]
        public long UsedCredits { get; set; }

        [DataMember(Name="refunded")]
        public bool Refunded { get; set; }

        [DataMember(Name="service_package")]
        public Models.Serialize.ServicePackage.Index ServicePackage { get; set; }
    }
}
