/*
 * Describes one validation error with three parts: the key named on, a type taken from a fixed set
 * of string codes, and an options object. Feedback.Form and Profile.Form each carry a list of
 * these under errors.
 */
using System;
namespace Member.Base.Api.Models.Serialize.Error
{
	using System.Runtime.Serialization;

	[DataContract]
	public class Index
	{
		[DataMember(Name="on")]
		public String On { get;set; }
		/// <summary>
		/// Type is non-nullable, so an unset Type reads as IsIncorrect, the first member of the
		/// enum.
		/// </summary>
		[DataMember(Name="type")]
		public TypeEnum Type { get;set; }
		[DataMember(Name="options")]
		public OptionsHash Options { get;set; }

		/// <summary>
		/// Each member maps to the exact string in its EnumMember value, so a new error code needs
		/// a matching member here.
		/// </summary>
		[DataContract]
		public enum TypeEnum
		{
			[EnumMember(Value="is_incorrect")]
			IsIncorrect,
			[EnumMember(Value="failed")]
			Failed,
			[EnumMember(Value="length")]
			Length,
			[EnumMember(Value="confirmation")]
			Confirmation,
			[EnumMember(Value="invalid")]
			Invalid,
			[EnumMember(Value="presence")]
			Presence,
			[EnumMember(Value="format")]
			Format,
			[EnumMember(Value="duplicate")]
			Duplicate,
			[EnumMember(Value="working_hours_violation")]
			WorkingHoursViolation,
			[EnumMember(Value="spare_schedule_violation")]
			SpareScheduleViolation,
			[EnumMember(Value="individual_appointment_requires_client")]
			IndividualAppointmentRequiresClient,
			[EnumMember(Value="excess")]
			Excess,
			[EnumMember(Value="numericality")]
			Numericality,
			[EnumMember(Value="advance_time_restriction")]
			AdvanceTimeRestriction,
			[EnumMember(Value="not_enough_credits")]
			NotEnoughCredits,
		}

		/// <summary>
		/// This class declares no members, so no option keys are carried through it.
		/// </summary>
		[DataContract]
		public class OptionsHash
		{
		}
	}
}
