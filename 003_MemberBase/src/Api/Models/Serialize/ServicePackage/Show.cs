/*
 * Describes one service package in full: all of the members of ServicePackage.Index, plus single
 * and expirable flags, expiry settings, an optional bookings limit, and the services it contains
 * with their amounts.
 */
using System;
namespace Member.Base.Api.Models.Serialize.ServicePackage
{
	using System.Collections.Generic;
	using System.Runtime.Serialization;
	using Member.Base.Api.Models.Serialize;
	using App.Platform.Api.Fields;

	[DataContract]
	public class Show
	{
		[DataMember(Name="id")]
		public long Id { get;set; }
		[DataMember(Name="name")]
		public String Name { get;set; }
		[DataMember(Name="description")]
		public String Description { get;set; }
		[DataMember(Name="logo_url")]
		public String LogoUrl { get;set; }
		[DataMember(Name="video")]
		public VideoHash Video { get;set; }
		[DataMember(Name="price")]
		public Money Price { get;set; }
		[DataMember(Name="custom_price")]
		public Money CustomPrice { get;set; }
		[DataMember(Name="single")]
		public Boolean Single { get;set; }
		[DataMember(Name="expirable")]
		public Boolean Expirable { get;set; }
		/// <summary>
		/// ExpiresPeriodType, ExpiresIn, ExpiresEndsIn and BookingsLimit are all nullable, so each
		/// stays null when its key is absent. Expirable is a separate non-nullable flag.
		/// </summary>
		[DataMember(Name="expires_period_type")]
		public ExpiresPeriodTypeEnum? ExpiresPeriodType { get;set; }
		[DataMember(Name="expires_in")]
		public long? ExpiresIn { get;set; }
		[DataMember(Name="expires_ends_in")]
		public long? ExpiresEndsIn { get;set; }
		[DataMember(Name="bookings_limit")]
		public long? BookingsLimit { get;set; }
		[DataMember(Name="product_id")]
		public long ProductId { get;set; }
		/// <summary>
		/// Each entry pairs an amount with an embedded Service.Index.
		/// </summary>
		[DataMember(Name="service_package_services")]
		public List<ServicePackageService.Index> ServicePackageServices { get;set; }
		[DataMember(Name="disabled")]
		public Boolean Disabled { get;set; }
		[DataMember(Name="user_visibility")]
		public List<UserVisibility.Index> UserVisibility { get;set; }

		/// <summary>
		/// Each member serializes as the lowercase string shown. Because the property is nullable,
		/// a missing period type is null rather than Day.
		/// </summary>
		[DataContract]
		public enum ExpiresPeriodTypeEnum
		{
			[EnumMember(Value="day")]
			Day,
			[EnumMember(Value="week")]
			Week,
			[EnumMember(Value="month")]
			Month,
		}

		/// <summary>
		/// This VideoHash is declared separately from Index.VideoHash, and the two types are not
		/// interchangeable.
		/// </summary>
		[DataContract]
		public class VideoHash
		{
			[DataMember(Name="player_url")]
			public String PlayerUrl { get;set; }
			[DataMember(Name="file_url")]
			public String FileUrl { get;set; }
		}
	}
}
