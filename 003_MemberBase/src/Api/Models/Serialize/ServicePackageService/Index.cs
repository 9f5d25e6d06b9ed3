/*
 * Forms one entry in a service package's service list: an id, an amount and the embedded
 * Service.Index.
 */
using System;
using System.Runtime.Serialization;
using Member.Base.Api.Models.Serialize;

namespace Member.Base.Api.Models.Serialize.ServicePackageService
{
	[DataContract]
	public class Index
	{
		[DataMember(Name="id")]
		public long Id { get;set; }
		[DataMember(Name="amount")]
		public long Amount { get;set; }
		[DataMember(Name="service")]
		public Service.Index Service { get;set; }
	}
}
