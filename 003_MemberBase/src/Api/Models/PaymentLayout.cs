/*
 * Describes one payment option in a PaymentIntent's list: a flow kind, a redirect URL and a
 * validity flag.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;


namespace Member.Base.Api.Models
{
  [DataContract]
  public class PaymentLayout
  {
    public PaymentLayout() {}


    [DataMember(Name="redirect_url")]
    public String RedirectUrl { get; set; }

    [DataMember(Name="flow")]
    public FlowEnum Flow { get; set; }

    /// <summary>
    /// A non-nullable bool, so a layout is false unless Valid is set.
    /// </summary>
    [DataMember(Name="valid")]
    public bool Valid { get; set; }

    /// <summary>
    /// Has the same members as PaymentIntent.FlowEnum but is a separate type.
    /// </summary>
    [DataContract]
    public enum FlowEnum { 
			[EnumMember(Value = "redirect")]
			Redirect,
			[EnumMember(Value = "api")]
			Api,
			[EnumMember(Value = "stripe")]
			Stripe
    }

  }
}
