/*
 * Describes a service category: its id, its name, a separate name for the member app, a
 * description, and logo and video URLs. Mobile application sections and buttons embed this model.
 */
using System;
using System.Runtime.Serialization;

namespace Member.Base.Api.Models.Serialize.ServiceCategory
{
	[DataContract]
	public class Index
	{
		[DataMember(Name="id")]
		public long Id { get;set; }
		[DataMember(Name="name")]
		public String Name { get;set; }
		[DataMember(Name="name_in_member_app")]
		public String NameInMemberApp { get;set; }
		[DataMember(Name="description")]
		public String Description { get;set; }
		[DataMember(Name="logo_url")]
		public String LogoUrl { get;set; }
		[DataMember(Name="video_url")]
		public String VideoUrl { get;set; }
	}
}
