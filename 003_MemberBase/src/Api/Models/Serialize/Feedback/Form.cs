/*
 * Carries a feedback submission: its text, an Attachment serialized as filename, an optional
 * recipient user id, and the validation errors returned for it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using App.Platform.Api.Fields;
using Member.Base.Api.Models.Serialize.Error;

namespace Member.Base.Api.Models.Serialize.Feedback
{
	[DataContract]
	public class Form
	{
		[DataMember(Name="id")]
		public long Id { get;set; }
		/// <summary>
		/// SendToUserId is nullable, so the recipient can stay unset instead of defaulting to 0.
		/// </summary>
		[DataMember(Name="send_to_user_id")]
		public long? SendToUserId { get;set; }
		[DataMember(Name="text")]
		public String Text { get;set; }
		[DataMember(Name="filename")]
		public Attachment Filename { get;set; }
		[DataMember(Name="errors")]
		public List<Error.Index> Errors { get;set; }
	}
}
