/*
 * Carries a tag's id and name.
 */
using System;
using System.Runtime.Serialization;

namespace Member.Base.Api.Models.Serialize.Tag
{
	[DataContract]
	public class Index
	{
		[DataMember(Name="id")]
		public long Id { get;set; }
		[DataMember(Name="name")]
		public String Name { get;set; }
	}
}
