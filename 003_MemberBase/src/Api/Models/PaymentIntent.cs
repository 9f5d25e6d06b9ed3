/*
 * Models a payment intent: the order id, a top-level flow with its redirect URL, and a list of
 * PaymentLayout entries, each with its own flow, URL and validity flag.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;


namespace Member.Base.Api.Models
{
  [DataContract]
  public class PaymentIntent
  {
    public PaymentIntent() {}


    [DataMember(Name="redirect_url")]
    public String RedirectUrl { get; set; }

    /// <summary>
    /// Non-nullable, so an unset Flow holds Redirect, the first member.
    /// </summary>
    [DataMember(Name="flow")]
    public FlowEnum Flow { get; set; }

    [DataMember(Name="order_id")]
    public long OrderId { get; set; }

    [DataMember(Name="payment_layouts")]
    public List<PaymentLayout> PaymentLayouts { get; set; }

    /// <summary>
    /// Has the same members and wire strings as PaymentLayout.FlowEnum but is a separate type, so
    /// converting between the two needs an explicit cast or mapping.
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
