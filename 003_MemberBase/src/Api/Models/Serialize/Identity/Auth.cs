/*
 * Carries identity credentials: an optional numeric id, a uid, a token and a separate
 * brasalia_token string.
 */
using System;
using System.Runtime.Serialization;

namespace Member.Base.Api.Models.Serialize.Identity
{
	[DataContract]
	public class Auth
	{
		[DataMember(Name="id")]
		public long? Id { get;set; }
		[DataMember(Name="uid")]
		public String Uid { get;set; }
		[DataMember(Name="token")]
		public String Token { get;set; }
		[DataMember(Name="brasalia_token")]
		public String BrasaliaToken { get;set; }
	}
}
