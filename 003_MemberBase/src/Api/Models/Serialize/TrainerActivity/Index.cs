/*
 * Ties a trainer, a location and a service together under one id, embedding each of them as its
 * Index model.
 */
using System;
using System.Runtime.Serialization;

namespace Member.Base.Api.Models.Serialize.TrainerActivity
{
	[DataContract]
	public class Index
	{
		[DataMember(Name="id")]
		public long Id { get;set; }
		[DataMember(Name="trainer")]
		public Trainer.Index Trainer { get;set; }
		[DataMember(Name="location")]
		public Location.Index Location { get;set; }
		[DataMember(Name="service")]
		public Service.Index Service { get;set; }
	}
}
