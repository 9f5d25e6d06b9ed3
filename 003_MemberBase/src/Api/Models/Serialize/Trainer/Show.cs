/*
 * Holds one trainer's profile for serialization. Under DataContract, only members marked
 * DataMember are written, each under the snake_case key given in Name.
 */
using System;
using System.Runtime.Serialization;
using App.Platform.Api.Fields;

namespace Member.Base.Api.Models.Serialize.Trainer
{
	/// <summary>
	/// A trainer's profile. Bio and Qualifications may be null.
	/// </summary>
	[DataContract]
	public class Show
	{
		[DataMember(Name="id")]
		public long Id { get;set; }
		/// <summary>
		/// The key is first_name, not the property name FirstName.
		/// </summary>
		[DataMember(Name="first_name")]
		public String FirstName { get;set; }
		[DataMember(Name="name")]
		public String Name { get;set; }
		[DataMember(Name="bio")]
		public String Bio { get;set; }
		[DataMember(Name="qualifications")]
		public String Qualifications { get;set; }
		[DataMember(Name="image")]
		public Attachment Image { get;set; }
		[DataMember(Name="cover_photo")]
		public Attachment CoverPhoto { get;set; }
	}
}
