/*
 * Reports the outcome of creating an appointment. The nested appointment object carries only an
 * "errors" list of Error.Index entries and no fields of the created appointment.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using App.Platform.Api;

using Member.Base.Api.Models.Serialize;

namespace Member.Base.Api.Models.Appointments.Create
{
  [DataContract]
  public class Response : ResponseMessage
  {
    public Response() {}


    [DataMember(Name="appointment")]
    public AppointmentHash Appointment { get; set; }



    [DataContract]
    public class AppointmentHash
    {
      public AppointmentHash() {}


      [DataMember(Name="errors")]
      public List<Member.Base.Api.Models.Serialize.Error.Index> Errors { get; set; }

    }

  }
}
