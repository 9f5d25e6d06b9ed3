/*
 * Describes the body for creating an appointment. It holds the client ids, an optional location,
 * the trainer activity, and a nested recurrence block with start and end instants and a template.
 * Every value sits under the single "appointment" key.
 */
using System;
using System.Net.Http;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

using NodaTime;
using App.Platform.Api;

using Member.Base.Api.Models.Serialize;

namespace Member.Base.Api.Models.Appointments.Create
{
  [DataContract]
  public class Request : RequestMessage
  {
    public Request() {}


    [DataMember(Name="appointment")]
    public AppointmentHash Appointment { get; set; }



    [DataContract]
    public class AppointmentHash
    {
      public AppointmentHash() {}


      /// <summary>
      /// A list, so one request can name several clients. A null list is distinct from an empty
      /// one.
      /// </summary>
      [DataMember(Name="client_ids")]
      public List<long> ClientIds { get; set; }

      [DataMember(Name="location_id")]
      public long? LocationId { get; set; }

      /// <summary>
      /// Required in shape: unlike LocationId it is not nullable, so an unset value is 0.
      /// </summary>
      [DataMember(Name="trainer_activity_id")]
      public long TrainerActivityId { get; set; }

      [DataMember(Name="reccurrence_attributes")]
      public ReccurrenceAttributesHash ReccurrenceAttributes { get; set; }


      [DataContract]
      public class ReccurrenceAttributesHash
      {
        public ReccurrenceAttributesHash() {}


        /// <summary>
        /// NodaTime Instants are points on the global timeline with no time zone attached, so any
        /// local time must be converted before it is assigned.
        /// </summary>
        [DataMember(Name="starts_at")]
        public Instant StartsAt { get; set; }

        [DataMember(Name="ends_at")]
        public Instant EndsAt { get; set; }

        [DataMember(Name="template")]
        public TemplateEnum Template { get; set; }

        /// <summary>
        /// Single is the only template defined, so it is also the default value of Template.
        /// </summary>
        [DataContract]
        public enum TemplateEnum { 
			[EnumMember(Value = "single")]
			Single
        }

      }

    }

  }
}
