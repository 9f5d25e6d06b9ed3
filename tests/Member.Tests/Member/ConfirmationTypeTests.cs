/*
 * Deserializes a confirmation with Newtonsoft, allowing enums as strings, and checks the derived
 * ActualConfirmationType. The kind depends on both fields. The club type maps to three kinds by
 * its confirmation_type or the lack of one, temporary_password maps to two, and an unknown type
 * gives Invalid.
 */
using Member.Base.Api.Models.Serialize.Confirmation;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Xunit;
using Kind = Member.Base.Api.Models.Serialize.Confirmation.Index.ActualConfirmationTypeEnum;

namespace Member.Tests.Member
{
	public class ConfirmationTypeTests
	{
		[Theory]
		[InlineData("{'type':'terms_and_conditions','confirmation_type':'1'}", Kind.TermsAndConditions)]
		[InlineData("{'type':'club','confirmation_type':'2'}", Kind.HealthCommitmentStatement)]
		[InlineData("{'type':'club','confirmation_type':'0'}", Kind.Induction)]
		[InlineData("{'type':'temporary_password','confirmation_type':'1'}", Kind.MemberPin)]
		[InlineData("{'type':'club'}", Kind.MemberAgreement)]
		[InlineData("{'type':'details'}", Kind.DisclosureAndConsentForm)]
		[InlineData("{'type':'promo'}", Kind.RedemptionForm)]
		[InlineData("{'type':'temporary_password'}", Kind.TemporaryPassword)]
		[InlineData("{'type':'use_of_cookies'}", Kind.Invalid)]
		public void TheShownKindComesFromTheConfirmationsOwnFields(string json, Kind expected)
		{
			var confirmation = JsonConvert.DeserializeObject<Index>(json, new StringEnumConverter());

			Assert.Equal(expected, confirmation.ActualConfirmationType);
		}
	}
}
