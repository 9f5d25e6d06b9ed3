/*
 * Describes a service: its group size, separate duration fields in hours and in minutes,
 * declaration text, logo and video URLs, a title and a starred flag.
 */
using System;
using System.Runtime.Serialization;

namespace Member.Base.Api.Models.Serialize.Service
{
	[DataContract]
	public class Index
	{
		[DataMember(Name="id")]
		public long Id { get;set; }
		[DataMember(Name="group_size")]
		public long GroupSize { get;set; }
		/// <summary>
		/// The hours and minutes fields are separate non-nullable longs, and this class neither
		/// combines nor checks them.
		/// </summary>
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
		[DataMember(Name="starred")]
		public bool Starred { get;set; }
	}
}
