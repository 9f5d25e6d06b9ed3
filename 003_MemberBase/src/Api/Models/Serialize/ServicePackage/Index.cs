/*
 * Lists a service package with its name, description, logo URL, a nested video holding player and
 * file URLs, and a price and custom price as Money. It also carries the product id, a disabled
 * flag and user visibility entries.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using App.Platform.Api.Fields;
using Member.Base.Api.Models.Serialize;

namespace Member.Base.Api.Models.Serialize.ServicePackage
{
	[DataContract]
	public class Index
	{
		[DataMember(Name="id")]
		public long Id { get;set; }
		[DataMember(Name="name")]
		public String Name { get;set; }
		[DataMember(Name="description")]
		public String Description { get;set; }
		[DataMember(Name="logo_url")]
		public String LogoUrl { get;set; }
		/// <summary>
		/// VideoHash is nested here, so it is a different type from ServicePackage.Show.VideoHash
		/// even though both have the same two members.
		/// </summary>
		[DataMember(Name="video")]
		public VideoHash Video { get;set; }
		[DataMember(Name="price")]
		public Money Price { get;set; }
		[DataMember(Name="custom_price")]
		public Money CustomPrice { get;set; }
		[DataMember(Name="product_id")]
		public long ProductId { get;set; }
		/// <summary>
		/// Disabled is a non-nullable Boolean, so an unset value reads as false.
		/// </summary>
		[DataMember(Name="disabled")]
		public Boolean Disabled { get;set; }
		[DataMember(Name="user_visibility")]
		public List<UserVisibility.Index> UserVisibility { get;set; }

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
