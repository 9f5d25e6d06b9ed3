/*
 * Carries a purchase request: a quantity of one product, identified by product_type and
 * product_id.
 */
namespace Member.Base.Api.Models.Serialize.Purchase
{
	using System.Runtime.Serialization;

	[DataContract]
	public class Form
	{
		[DataMember(Name="quantity")]
		public long Quantity { get;set; }
		/// <summary>
		/// ProductType is non-nullable, so an unset ProductType reads as Service, the first member
		/// of the enum.
		/// </summary>
		[DataMember(Name="product_type")]
		public ProductTypeEnum ProductType { get;set; }
		[DataMember(Name="product_id")]
		public long ProductId { get;set; }

		[DataContract]
		public enum ProductTypeEnum
		{
			[EnumMember(Value="service")]
			Service,
			[EnumMember(Value="service_package")]
			ServicePackage,
			[EnumMember(Value="content_provider_product")]
			ContentProviderProduct,
		}
	}
}
