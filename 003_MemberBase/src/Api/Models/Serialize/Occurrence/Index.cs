/*
 * Describes one occurrence as received from the server. Snake_case keys are mapped to properties
 * through DataContract names. The scheduled length arrives as separate hour and minute fields. The
 * Duration property combines them into one NodaTime Duration, so callers do not add the parts
 * themselves.
 */
namespace Member.Base.Api.Models.Serialize.Occurrence
{
    using System.Runtime.Serialization;
    using System.Collections.Generic;
    using NodaTime;

    [DataContract]
    public class Index
    {
        public Index()
        {

        }

        /// <summary>
        /// This is derived and has no DataMember attribute, so it is not read from or written to
        /// the payload. It is recomputed on each read from the two stored fields.
        /// </summary>
        public Duration Duration
        {
            get
            {
                // The parts are added, so 1 hour and 30 minutes gives 90 minutes. A minutes value
                // of 90 with zero hours gives the same result.
                return Duration.FromHours(DurationInHours) + Duration.FromMinutes(DurationInMinutes);
            }
        }

        [DataMember(Name = "id")]
        public long Id { get; set; }

        [DataMember(Name = "occurs_at")]
        public Instant OccursAt { get; set; }

        [DataMember(Name = "duration_in_hours")]
        public long DurationInHours { get; set; }

        [DataMember(Name = "duration_in_minutes")]
        public long DurationInMinutes { get; set; }

        [DataMember(Name = "trainer_name")]
        public string TrainerName { get; set; }

        [DataMember(Name = "location_name")]
        public string LocationName { get; set; }

        [DataMember(Name = "sub_location_name")]
        public string SubLocationName { get; set; }

        [DataMember(Name = "service_logo_url")]
        public string ServiceLogoUrl { get; set; }

        [DataMember(Name = "service_title")]
        public string ServiceTitle { get; set; }

        [DataMember(Name = "service_description")]
        public string ServiceDescription { get; set; }

        [DataMember(Name = "service_group_size")]
        public long ServiceGroupSize { get; set; }

        [DataMember(Name = "attended_clients_count")]
        public long AttendedClientsCount { get; set; }

        [DataMember(Name = "position_on_waiting_list")]
        public long PositionOnWaitingList { get; set; }

        [DataMember(Name = "is_joined")]
        public bool IsJoined { get; set; }

        [DataMember(Name = "is_waiting")]
        public bool IsWaiting { get; set; }

        [DataMember(Name = "is_readonly")]
        public bool IsReadonly { get; set; }

        [DataMember(Name = "is_requested")]
        public bool IsRequested { get; set; }

        /// <summary>
        /// Each action is a serialized Action model defined in this namespace, not System.Action.
        /// </summary>
        [DataMember(Name = "actions")]
        public List<Action> Actions { get; set; }
    }
}
