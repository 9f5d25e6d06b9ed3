/*
 * Describes a group with an id, a name, a disabled flag and its user ids, which are held as one
 * string.
 */
using System;
namespace Member.Base.Api.Models.Serialize.Group
{
	using System.Runtime.Serialization;

	[DataContract]
	public class Index
	{
		[DataMember(Name="id")]
		public long Id { get;set; }
		[DataMember(Name="name")]
		public String Name { get;set; }
		/// <summary>
		/// Disabled is a nullable enum whose serialized values are the strings true and false. Null
		/// means neither of those was set.
		/// </summary>
		[DataMember(Name="disabled")]
		public DisabledEnum? Disabled { get;set; }
		[DataMember(Name="user_ids")]
		public String UserIds { get;set; }

		[DataContract]
		public enum DisabledEnum
		{
			[EnumMember(Value="true")]
			True,
			[EnumMember(Value="false")]
			False,
		}
	}
}
