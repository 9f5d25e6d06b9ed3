/*
 * Reports a purchased order: its id, a completed flag, and lists of workouts, announcements and
 * client service packages.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Member.Base.Api.Models.Serialize;

namespace Member.Base.Api.Models.Serialize.Order
{
	[DataContract]
	public class Purchased
	{
		[DataMember(Name="id")]
		public long Id { get;set; }
		[DataMember(Name="completed")]
		public Boolean Completed { get;set; }
		/// <summary>
		/// These list properties have no initializer, so each one stays null until it is set.
		/// </summary>
		[DataMember(Name="workouts")]
		public List<Workout.Show> Workouts { get;set; }
		[DataMember(Name="announcements")]
		public List<Announcement.Show> Announcements { get;set; }
		[DataMember(Name="client_service_packages")]
		public List<ClientServicePackage.Show> ClientServicePackages { get;set; }
	}
}
