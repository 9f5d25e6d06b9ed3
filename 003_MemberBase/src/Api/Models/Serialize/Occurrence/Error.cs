/*
 * Holds an error's on and type keys as plain strings, unlike Error.Index, whose type is an enum.
 */
using System;
namespace Member.Base.Api.Models.Serialize.Occurrence
{
	using System.Runtime.Serialization;

	[DataContract]
	public class Error
	{
		[DataMember(Name="on")]
		public String On { get;set; }
		[DataMember(Name="type")]
		public String Type { get;set; }
	}
}
