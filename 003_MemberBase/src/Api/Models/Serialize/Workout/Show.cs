/*
 * A workout as serialized with snake_case member names, holding its exercises and a helper that
 * gathers their media URLs.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;
using Member.Base.Api.Models.Serialize.Excercise;

namespace Member.Base.Api.Models.Serialize.Workout
{
	[DataContract]
	public class Show
	{
		[DataMember(Name="id")]
		public long Id { get; set; }

		[DataMember(Name="title")]
		public string Title { get; set; }

		[DataMember(Name="sub_title")]
		public string SubTitle { get; set; }

		[DataMember(Name="category_name")]
		public string CategoryName { get; set; }

		[DataMember(Name="description")]
		public string Description { get; set; }

		[DataMember(Name="visibility")]
		public VisibilityEnum Visibility { get; set; }

		[DataMember(Name="starred")]
		public bool Starred { get; set; }

		[DataMember(Name="logo_url")]
		public string LogoUrl { get; set; }

		[DataMember(Name="landing_image_url")]
		public string LandingImageUrl { get; set; }

		[DataMember(Name="total_time")]
		public long TotalTime { get; set; }

		[DataMember(Name="excercises")]
		public List<Excercise.Show> Excercises { get; set; }

        /// <summary>
        /// Requires Excercises to be non-null and each item's LoopVideo to be non-null, because
        /// both are dereferenced.
        /// </summary>
        public IList<string> ContentUrls ()
        {
            // URLs are grouped by kind, not by exercise: for two exercises with every field set,
            // the result is loop1, loop2, prepare1, prepare2, work1, work2, rest1, rest2, with
            // nulls skipped and duplicates kept.
            var urls = new List<string> ();
            urls.AddRange (Excercises.Select (x=>x.LoopVideo.FileUrl).Where (x=>x != null));
            urls.AddRange (Excercises.Select (x=>x.PrepareAudioFileUrl).Where (x=>x != null));
            urls.AddRange (Excercises.Select (x=>x.WorkAudioFileUrl).Where (x=>x != null));
            urls.AddRange (Excercises.Select (x=>x.RestAudioFileUrl).Where (x=>x != null));
            return urls;
        }

		/// <summary>
		/// Serialized as the strings "public" and "private", not as the numbers 0 and 1.
		/// </summary>
		[DataContract]
		public enum VisibilityEnum
		{
			[EnumMember(Value="public")]
			Public = 0,

			[EnumMember(Value="private")]
			Private = 1,

		}
	}
}
