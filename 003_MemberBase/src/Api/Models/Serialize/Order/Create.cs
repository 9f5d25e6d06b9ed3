/*
 * Carries an order's id and the id of its target user, both as non-nullable longs.
 */
namespace Member.Base.Api.Models.Serialize.Order
{
	using System.Runtime.Serialization;

	[DataContract]
	public class Create
	{
		[DataMember(Name="id")]
		public long Id { get;set; }
		[DataMember(Name="target_user_id")]
		public long TargetUserId { get;set; }
	}
}
