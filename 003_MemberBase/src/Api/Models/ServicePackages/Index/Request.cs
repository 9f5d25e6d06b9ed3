/*
 * Builds the query for listing service packages. It has nullable filters for free text, trainer,
 * location, trainer as payee, service category and payment provider, plus a start/count window,
 * and unlike the category query it has no sorting member.
 */
using System.Runtime.Serialization;

using App.Platform.Api;


namespace Member.Base.Api.Models.ServicePackages.Index
{
    [DataContract]
    public class Request : RequestMessage
    {
        public Request() { }
        [DataMember(Name = "unified_filters")]
        public UnifiedFiltersHash UnifiedFilters { get; set; }
        [DataMember(Name = "limit")]
        public LimitHash Limit { get; set; }

        [DataContract]
        public class UnifiedFiltersHash
        {
            public UnifiedFiltersHash() { }
            [DataMember(Name = "fulltext")]
            public string Fulltext { get; set; }
            [DataMember(Name = "trainer_id")]
            public long? TrainerId { get; set; }
            [DataMember(Name = "location_id")]
            public long? LocationId { get; set; }
            [DataMember(Name = "trainer_as_payee_id")]
            public long? TrainerAsPayeeId { get; set; }
            [DataMember(Name = "service_category_id")]
            public long? ServiceCategoryId { get; set; }
            /// <summary>
            /// A nullable enum, so leaving the provider unset stays distinct from Stripe, which is
            /// the enum's zero value.
            /// </summary>
            [DataMember(Name = "payment_provider")]
            public PaymentProviderEnum? PaymentProvider { get; set; }

            [DataContract]
            public enum PaymentProviderEnum
            {
                [EnumMember(Value = "stripe")]
                Stripe,
                [EnumMember(Value = "paypal")]
                Paypal
            }
        }

        // Limit
        [DataContract]
        public class LimitHash
        {
            public LimitHash() { }
            /// <summary>
            /// Both default to 0 and are always written, since neither is nullable.
            /// </summary>
            [DataMember(Name = "start")]
            public long Start { get; set; }
            [DataMember(Name = "count")]
            public long Count { get; set; }
        }
    }
}
