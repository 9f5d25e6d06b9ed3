/*
 * Carries a member profile form with several groups of data. These are contact details, three
 * address lines, three phone numbers, height and weight, country, date of birth, two images, and
 * the validation errors returned for the submission. The optional numeric and date fields are
 * nullable, so an unset value stays null instead of becoming 0 or a default date.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using NodaTime;
using App.Platform.Api.Fields;
using Member.Base.Api.Models.Serialize.Error;

namespace Member.Base.Api.Models.Serialize.Profile
{
	[DataContract]
	public class Form
	{
		[DataMember(Name="id")]
		public long Id { get;set; }
		[DataMember(Name="title")]
		public String Title { get;set; }
		[DataMember(Name="name")]
		public String Name { get;set; }
		[DataMember(Name="email")]
		public String Email { get;set; }
		[DataMember(Name="town")]
		public String Town { get;set; }
		[DataMember(Name="address_1")]
		public String Address1 { get;set; }
		[DataMember(Name="address_2")]
		public String Address2 { get;set; }
		[DataMember(Name="address_3")]
		public String Address3 { get;set; }
		[DataMember(Name="phone_no")]
		public String PhoneNo { get;set; }
		[DataMember(Name="mobile_no")]
		public String MobileNo { get;set; }
		[DataMember(Name="work_no")]
		public String WorkNo { get;set; }
		[DataMember(Name="postcode")]
		public String Postcode { get;set; }
		/// <summary>
		/// Sex is a nullable Boolean, where null means the value is unset.
		/// </summary>
		[DataMember(Name="sex")]
		public Boolean? Sex { get;set; }
		[DataMember(Name="height")]
		public long? Height { get;set; }
		[DataMember(Name="weight")]
		public long? Weight { get;set; }
		[DataMember(Name="country_id")]
		public long? CountryId { get;set; }
		/// <summary>
		/// Dob is a NodaTime LocalDate: a calendar date with no time of day and no time zone.
		/// </summary>
		[DataMember(Name="dob")]
		public LocalDate? Dob { get;set; }
		/// <summary>
		/// Image and CoverPhoto use the platform Attachment type, the same type that Feedback.Form
		/// uses for its file.
		/// </summary>
		[DataMember(Name="image")]
		public Attachment Image { get;set; }
		[DataMember(Name="cover_photo")]
		public Attachment CoverPhoto { get;set; }
		/// <summary>
		/// Errors reuses Error.Index, the same error model used by Feedback.Form.
		/// </summary>
		[DataMember(Name="errors")]
		public List<Error.Index> Errors { get;set; }
	}
}
