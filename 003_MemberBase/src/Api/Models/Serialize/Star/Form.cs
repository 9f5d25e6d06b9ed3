/*
 * Sets the starred state of one item, identified by its id and its type.
 */
using System;
namespace Member.Base.Api.Models.Serialize.Star
{
	using System.Runtime.Serialization;

	[DataContract]
	public class Form
	{
		[DataMember(Name="starrable_id")]
		public long StarrableId { get;set; }
		[DataMember(Name="starrable_type")]
		public StarrableTypeEnum StarrableType { get;set; }
		[DataMember(Name="starred")]
		public Boolean Starred { get;set; }

		/// <summary>
		/// The values are capitalized type names, unlike the snake_case strings used elsewhere.
		/// Because the property is non-nullable, an unset StarrableType reads as Workout.
		/// </summary>
		[DataContract]
		public enum StarrableTypeEnum
		{
			[EnumMember(Value="Workout")]
			Workout,
			[EnumMember(Value="Announcement")]
			Announcement,
			[EnumMember(Value="Service")]
			Service,
			[EnumMember(Value="AnnouncementCategory")]
			AnnouncementCategory,
		}
	}
}
