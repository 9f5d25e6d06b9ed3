/*
 * Describes a content provider product: its name, description, summary, category and subcategory
 * names, a logo URL, and a price and a tax as platform Money values. It also holds two in-app
 * purchase identifiers, one per app store.
 */
using System;
using System.Runtime.Serialization;
using App.Platform.Api.Fields;

namespace Member.Base.Api.Models.Serialize.ContentProviderProduct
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
		[DataMember(Name="summary")]
		public String Summary { get;set; }
		[DataMember(Name="category_name")]
		public String CategoryName { get;set; }
		[DataMember(Name="sub_category_name")]
		public String SubCategoryName { get;set; }
		[DataMember(Name="price")]
		public Money Price { get;set; }
		[DataMember(Name="tax")]
		public Money Tax { get;set; }
		[DataMember(Name="logo_url")]
		public String LogoUrl { get;set; }
		/// <summary>
		/// The Apple and Google identifiers are independent strings, and either one can be set
		/// without the other.
		/// </summary>
		[DataMember(Name="apple_iap_id")]
		public String AppleIapId { get;set; }
		[DataMember(Name="google_iap_id")]
		public String GoogleIapId { get;set; }
	}
}
