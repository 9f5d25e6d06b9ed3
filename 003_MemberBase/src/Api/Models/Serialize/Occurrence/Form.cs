/*
 * Maps one scheduled occurrence between its snake_case wire form and typed properties, using the
 * DataMember names as the wire keys. It carries the service and location details, the client's
 * standing on it (joined, waiting, requested), and lists of actions and errors. The computed
 * properties carry no DataMember attribute. They turn the error list into four violation flags and
 * fold the separate hour and minute fields into one NodaTime Duration.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using NodaTime;

namespace Member.Base.Api.Models.Serialize.Occurrence
{
    [DataContract]
    public class Form
    {
        [DataMember(Name = "id")]
        public long Id { get; set; }

        /// <summary>
        /// A NodaTime Instant, so the start is a point on the global timeline with no time zone
        /// attached.
        /// </summary>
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
        /// Read by none of the computed members below, unlike Errors.
        /// </summary>
        [DataMember(Name = "actions")]
        public List<Action> Actions { get; set; }

        /// <summary>
        /// The four violation flags below read this list, so it must be non-null before any of them
        /// is read, because Enumerable.Any throws on a null source.
        /// </summary>
        [DataMember(Name = "errors")]
        public List<Error> Errors { get; set; }

        /// <summary>
        /// True when at least one error's Type equals the given code exactly; string equality here
        /// is ordinal and case-sensitive. The three flags that follow work the same way with their
        /// own codes.
        /// </summary>
        public bool TimeFrameViolated
        {
            get
            {
                return Errors.Any(e => e.Type == "advance_time_restriction");
            }
        }

        public bool WorkingHoursViolated
        {
            get
            {
                return Errors.Any(e => e.Type == "working_hours_violation");
            }
        }

        public bool CreditsViolated
        {
            get
            {
                return Errors.Any(e => e.Type == "not_enough_credits");
            }
        }

        public bool ScheduleViolated
        {
            get
            {
                return Errors.Any(e => e.Type == "spare_schedule_violation");
            }
        }

        /// <summary>
        /// Adds the two wire fields rather than treating them as parts of a clock value, so minutes
        /// above 59 carry over: hours 1 and minutes 90 give 2 h 30 min.
        /// </summary>
        public Duration Duration
        {
            get
            {
                return Duration.FromHours(DurationInHours) + Duration.FromMinutes(DurationInMinutes);
            }
        }
    }
}
