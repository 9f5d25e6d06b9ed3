using System;
using System.Runtime.Serialization;
using App.Platform.Api.Fields;

namespace Member.Base.Api.Models.Serialize.Trainer
{
	/// <summary>
	/// A trainer as listed: the name for the label and sort, the initials for button texts.
	/// </summary>
	[DataContract]
	public class Index
	{
		[DataMember(Name="id")]
		public long Id { get;set; }
		[DataMember(Name="name")]
		public String Name { get;set; }
		[DataMember(Name="initials")]
		public String Initials { get;set; }
		[DataMember(Name="image")]
		public Attachment Image { get;set; }
	}
}
