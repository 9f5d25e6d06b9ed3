/*
 * Models a confirmation record that is serialized through DataContract names.
 * ActualConfirmationType combines the raw type with the optional numeric confirmation_type to pick
 * the one kind of confirmation the app handles. BaseCommitmentPage sends Id and Type back to the
 * server when the user accepts.
 */
using System;


using Newtonsoft.Json;

using System.Runtime.Serialization;

namespace Member.Base.Api.Models.Serialize.Confirmation
{
	[DataContract]
	public class Index
	{
		public Index()
		{

		}

		/// <summary>
		/// Invalid is the first member, so the enum's default value 0 means Invalid.
		/// </summary>
		public enum ActualConfirmationTypeEnum
		{
			Invalid,
			TermsAndConditions,
			HealthCommitmentStatement,
			Induction,
			MemberPin,
			TemporaryPassword,
			MemberAgreement,
			DisclosureAndConsentForm,
			RedemptionForm
		}

		/// <summary>
		/// The checks run in a fixed order: the terms type wins over confirmation_type, and
		/// confirmation_type wins over temporary_password. For example, type temporary_password
		/// with confirmation_type "1" gives MemberPin. Without a confirmation_type, the club,
		/// details and promo types are the member agreement, the disclosure and consent form and
		/// the redemption form. Anything that matches no check gives Invalid.
		/// </summary>
		public ActualConfirmationTypeEnum ActualConfirmationType
		{
			get
			{
				if (this.Type == TypeEnum.TermsAndConditions)
				{
					return ActualConfirmationTypeEnum.TermsAndConditions;
				}
				else if (this.ConfirmationType.HasValue && this.ConfirmationType.Value == ConfirmationTypeEnum.HealthCommitmentStatement)
				{
					return ActualConfirmationTypeEnum.HealthCommitmentStatement;
				}
				else if (this.ConfirmationType.HasValue && this.ConfirmationType.Value == ConfirmationTypeEnum.Induction)
				{
					return ActualConfirmationTypeEnum.Induction;
				}
				else if (this.ConfirmationType.HasValue && this.ConfirmationType.Value == ConfirmationTypeEnum.MemberPin)
				{
					return ActualConfirmationTypeEnum.MemberPin;
				}
				else if (this.Type == TypeEnum.Club)
				{
					return ActualConfirmationTypeEnum.MemberAgreement;
				}
				else if (this.Type == TypeEnum.Details)
				{
					return ActualConfirmationTypeEnum.DisclosureAndConsentForm;
				}
				else if (this.Type == TypeEnum.Promo)
				{
					return ActualConfirmationTypeEnum.RedemptionForm;
				}
				else if (this.Type == TypeEnum.TemporaryPassword)
				{
					return ActualConfirmationTypeEnum.TemporaryPassword;
				}
				else
				{
					return ActualConfirmationTypeEnum.Invalid;
				}
			}
		}

		/// <summary>
		/// The use_of_cookies type has no branch in ActualConfirmationType, so it gives Invalid.
		/// BaseCommitmentPage casts this enum to the request's type enum, and a cast keeps the
		/// numeric value. Reordering these members therefore changes which request type each one
		/// maps to.
		/// </summary>
		[DataContract]
		public enum TypeEnum
		{
			[EnumMember(Value = "club")]
			Club,
			[EnumMember(Value = "promo")]
			Promo,
			[EnumMember(Value = "temporary_password")]
			TemporaryPassword,
			[EnumMember(Value = "details")]
			Details,
			[EnumMember(Value = "use_of_cookies")]
			UseOfCookies,
			[EnumMember(Value = "terms_and_conditions")]
			TermsAndConditions
		}

		[DataMember(Name = "id")]
		public long? Id { get; set; }

		/// <summary>
		/// This property is not nullable. If "type" is absent from the payload, it keeps the
		/// default value 0, which is Club.
		/// </summary>
		[DataMember(Name = "type")]
		public TypeEnum Type { get; set; }

		[DataMember(Name = "title")]
		public string Title { get; set; }

		[DataMember(Name = "text")]
		public string Text { get; set; }

		/// <summary>
		/// MemberPinCommitmentPage shows this pin when a confirmation is set.
		/// </summary>
		[DataMember(Name = "access_pin")]
		public string AccessPin { get; set; }

		/// <summary>
		/// The wire values are the strings "0" to "2", not names.
		/// </summary>
		[DataContract]
		public enum ConfirmationTypeEnum
		{
			[EnumMember(Value = "0")]
			Induction = 0,
			[EnumMember(Value = "1")]
			MemberPin = 1,
			[EnumMember(Value = "2")]
			HealthCommitmentStatement = 2
		}

		/// <summary>
		/// This property is nullable, so an absent confirmation_type stays apart from "0", which
		/// means Induction.
		/// </summary>
		[DataMember(Name = "confirmation_type")]
		public ConfirmationTypeEnum? ConfirmationType { get; set; }
	}
}
