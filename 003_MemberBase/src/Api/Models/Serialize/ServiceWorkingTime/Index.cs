/*
 * Describes a service working time: its title and color, standard, disabled and editable flags,
 * and the services it covers in Service.Lookup form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Member.Base.Api.Models.Serialize.Service;

namespace Member.Base.Api.Models.Serialize.ServiceWorkingTime
{
	[DataContract]
	public class Index
	{
		[DataMember(Name="id")]
		public long Id { get;set; }
		[DataMember(Name="title")]
		public String Title { get;set; }
		[DataMember(Name="color")]
		public String Color { get;set; }
		[DataMember(Name="standard")]
		public Boolean Standard { get;set; }
		[DataMember(Name="disabled")]
		public Boolean Disabled { get;set; }
		[DataMember(Name="editable")]
		public Boolean Editable { get;set; }
		/// <summary>
		/// This is written as Service.Lookup because a bare Lookup in this namespace binds to
		/// ServiceWorkingTime.Lookup rather than to the service type.
		/// </summary>
		[DataMember(Name="services")]
		public List<Service.Lookup> Services { get;set; }
	}
}
