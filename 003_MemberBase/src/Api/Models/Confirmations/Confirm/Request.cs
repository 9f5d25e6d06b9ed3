/*
 * Describes a confirmation to record. The confirmation block holds a required type taken from a
 * fixed set of kinds and an optional id, sent together under the "confirmation" key.
 */
using System;
using System.Net.Http;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using App.Platform.Api;

using Member.Base.Api.Models.Serialize;

namespace Member.Base.Api.Models.Confirmations.Confirm
{
  [DataContract]
  public class Request : RequestMessage
  {
    public Request() {}


    [DataMember(Name="confirmation")]
    public ConfirmationHash Confirmation { get; set; }



    [DataContract]
    public class ConfirmationHash
    {
      public ConfirmationHash() {}


      /// <summary>
      /// Non-nullable, so an unset Type holds the first member, Club, whose value is 0.
      /// </summary>
      [DataMember(Name="type")]
      public TypeEnum Type { get; set; }

      /// <summary>
      /// The EnumMember attributes map each member to its snake_case string, for example
      /// TemporaryPassword to "temporary_password".
      /// </summary>
      [DataContract]
      public enum TypeEnum { 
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

      /// <summary>
      /// Nullable, so a confirmation can be sent without an id.
      /// </summary>
      [DataMember(Name="id")]
      public long? Id { get; set; }

    }

  }
}
