/*
 * Describes a time slot lookup over the Since–Till range, which can be narrowed by trainer
 * activity, service, location or client. The range bounds are required values, while the narrowing
 * ids are nullable.
 */
using System.Net.Http;
using System.Runtime.Serialization;
using Newtonsoft.Json;

using NodaTime;
using App.Platform.Api;

using Member.Base.Api.Models.Serialize;

namespace Member.Base.Api.Models.Appointments.TimeSlots
{
  [DataContract]
  public class Request : RequestMessage
  {
    public Request() {}


    /// <summary>
    /// Since and Till are non-nullable Instants, so an unset bound still holds the Instant default
    /// rather than null.
    /// </summary>
    [DataMember(Name="since")]
    public Instant Since { get; set; }

    [DataMember(Name="till")]
    public Instant Till { get; set; }

    [DataMember(Name="trainer_activity_id")]
    public long? TrainerActivityId { get; set; }

    [DataMember(Name="service_id")]
    public long? ServiceId { get; set; }

    [DataMember(Name="location_id")]
    public long? LocationId { get; set; }

    [DataMember(Name="client_id")]
    public long? ClientId { get; set; }

  }
}
