/*
 * Gives a short view of a service: its id, title, description and image URL.
 * ServiceWorkingTime.Index lists its services in this form.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace Member.Base.Api.Models.Serialize.Service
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
