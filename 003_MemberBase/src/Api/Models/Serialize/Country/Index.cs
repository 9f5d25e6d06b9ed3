/*
 * Country record filled by DataContract serialization from the id, name, abbr and dialing_code
 * keys; Description has no DataMember, so it is not serialized and is built on each read from Abbr
 * and DialingCode.
 */
using System;
using System.Runtime.Serialization;

namespace Member.Base.Api.Models.Serialize.Country
{
	[DataContract]
	public class Index
	{
		public Index ()
		{
		}

		[DataMember(Name="id")]
		public long Id { get; set;}

		[DataMember(Name="name")]
		public string Name { get; set;}

		[DataMember(Name="abbr")]
		public string Abbr { get; set; }

		[DataMember(Name="dialing_code")]
		public string DialingCode { get; set; }

		public string Description {
			get {
				return "Country description " + Abbr + " phone " + DialingCode;
			}
		}

	}
}
