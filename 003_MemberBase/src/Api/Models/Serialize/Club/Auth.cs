/*
 * Carries a club's id, name, image URL and time zone under snake_case serialized member names.
 */
using System;
using System.Runtime.Serialization;

namespace Member.Base.Api.Models.Serialize.Club
{
	[DataContract]
	public class Auth
	{
		[DataMember(Name="id")]
		public long Id { get;set; }
		[DataMember(Name="name")]
		public String Name { get;set; }
		[DataMember(Name="image_url")]
		public String ImageUrl { get;set; }
		[DataMember(Name="time_zone")]
		public String TimeZone { get;set; }
	}
}
