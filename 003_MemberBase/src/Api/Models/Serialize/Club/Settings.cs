/*
 * Carries a club settings record: its id and the booking interval, serialized as
 * booking_minutes_interval.
 */
using System.Runtime.Serialization;

namespace Member.Base.Api.Models.Serialize.Club
{
	[DataContract]
	public class Settings
	{
		[DataMember(Name="id")]
		public long Id { get;set; }
		[DataMember(Name="booking_minutes_interval")]
		public long BookingMinutesInterval { get;set; }
	}
}
