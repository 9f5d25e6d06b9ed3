/*
 * Gives a short view of a service working time: its id, title, description and image URL, using
 * the same member names as Service.Lookup.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace Member.Base.Api.Models.Serialize.ServiceWorkingTime
{
	[DataContract]
	public class Lookup
	{
		[DataMember(Name="id")]
		public long Id { get;set; }
		[DataMember(Name="title")]
		public String Title { get;set; }
		[DataMember(Name="description")]
		public String Description { get;set; }
		[DataMember(Name="image_url")]
		public String ImageUrl { get;set; }
	}
}
