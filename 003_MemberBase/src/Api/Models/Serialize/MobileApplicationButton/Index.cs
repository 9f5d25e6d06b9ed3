/*
 * Describes a mobile application button by its title and name. It also holds Section and Button
 * values from the MobileApplicationSection namespace and an embedded ServiceCategory.Index.
 */
using System;
using System.Runtime.Serialization;

namespace Member.Base.Api.Models.Serialize.MobileApplicationButton
{
	[DataContract]
	public class Index
	{
		[DataMember(Name="id")]
		public long Id { get;set; }
		[DataMember(Name="section")]
		public MobileApplicationSection.Section Section { get;set; }
		[DataMember(Name="button")]
		public MobileApplicationSection.Button Button { get;set; }
		[DataMember(Name="title")]
		public String Title { get;set; }
		[DataMember(Name="name")]
		public String Name { get;set; }
		[DataMember(Name="service_category")]
		public ServiceCategory.Index ServiceCategory { get;set; }
	}
}
