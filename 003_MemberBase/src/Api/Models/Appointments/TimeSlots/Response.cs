/*
 * Returns the available time slots as a list of TimeSlot.Index items under "time_slots". It has no
 * count field.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using App.Platform.Api;

using Member.Base.Api.Models.Serialize;

namespace Member.Base.Api.Models.Appointments.TimeSlots
{
  [DataContract]
  public class Response : ResponseMessage
  {
    public Response() {}


    [DataMember(Name="time_slots")]
    public List<Member.Base.Api.Models.Serialize.TimeSlot.Index> TimeSlots { get; set; }


  }
}
