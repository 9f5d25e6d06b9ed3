/*
 * Describes a mobile application section by its id, its Section value and its title, together with
 * the list of service categories it holds.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Member.Base.Api.Models.Serialize.MobileApplicationSection
{
	[DataContract]
	public class Index
	{
		[DataMember(Name="id")]
		public long Id { get;set; }
		[DataMember(Name="section")]
		public Section Section { get;set; }
		[DataMember(Name="title")]
		public String Title { get;set; }
		[DataMember(Name="service_categories")]
		public List<ServiceCategory.Index> ServiceCategories { get;set; }
	}
}
