/*
 * Describes a single service using the same serialized members and types as Service.Index. These
 * include group size, durations in hours and minutes, declaration, logo and video URLs, and title.
 */
using System;
using System.Runtime.Serialization;

namespace Member.Base.Api.Models.Serialize.Service
{
	[DataContract]
	public class Show
	{
		[DataMember(Name="id")]
		public long Id { get;set; }
		[DataMember(Name="group_size")]
		public long GroupSize { get;set; }
		[DataMember(Name="duration_in_hours")]
		public long DurationInHours { get;set; }
		[DataMember(Name="duration_in_minutes")]
		public long DurationInMinutes { get;set; }
		[DataMember(Name="declaration")]
		public String Declaration { get;set; }
		[DataMember(Name="logo_url")]
		public String LogoUrl { get;set; }
		[DataMember(Name="video_url")]
		public String VideoUrl { get;set; }
		[DataMember(Name="service_title")]
		public string ServiceTitle { get;set; }
		/// <summary>
		/// Starred is non-nullable, so an unset starred key leaves it false.
		/// </summary>
		[DataMember(Name="starred")]
		public bool Starred { get;set; }
	}
}
