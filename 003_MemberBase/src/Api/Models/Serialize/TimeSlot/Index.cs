/*
 * Describes a time slot by its since and till values, both NodaTime Instants, along with an
 * embedded TrainerActivity.Index.
 */
using System;
using System.Runtime.Serialization;
using NGraphics;
using NodaTime;
using Member.Base.Api.Models.Serialize;

namespace Member.Base.Api.Models.Serialize.TimeSlot
{
	[DataContract]
	public class Index
	{
		[DataMember(Name="since")]
		public Instant Since { get;set; }
		[DataMember(Name="till")]
		public Instant Till { get;set; }
		[DataMember(Name="trainer_activity")]
		public TrainerActivity.Index TrainerActivity { get;set; }
	}
}
