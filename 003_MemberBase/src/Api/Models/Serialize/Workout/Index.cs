/*
 * Represents one workout in a list, and can fetch that workout's full detail model to download or
 * check its media. Both async methods load the detail through WorkoutsController on first use and
 * cache it in showModel, so later calls skip the request. Downloads go through the resolved
 * FileCollectionDownloader. The presence check looks each content URL up in the resolved
 * FileDownloader's Files dictionary.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using System.Threading.Tasks;
using Member.Base.Api.Controllers.Media;
using System;
using Member.Base.Api.Models.Workouts.Show;
using Method = System.Net.Http.HttpMethod;
using App.Platform.Utils;
using Xamarin.Forms;
using XLabs.Ioc;

namespace Member.Base.Api.Models.Serialize.Workout
{
	[DataContract]
    public class Index
    {
        public Index() {}

        /// <summary>
        /// Cached detail model; it has no DataMember, so it is never serialized and is empty until
        /// one of the async methods runs.
        /// </summary>
        protected Show showModel { get; set; }

        public async Task DownloadContent(Action<double> progressCallback)
        {
            if( showModel == null ) {
                var response = await new WorkoutsController().ShowAsync( Id );
                showModel = response.Workout;
            }
            var downloader = Resolver.Resolve<FileCollectionDownloader>();
            // Progress reports are forwarded through Device.BeginInvokeOnMainThread, so the
            // callback can update UI even though the download reports from elsewhere.
            await downloader.DownloadFileCollection( showModel.ContentUrls(), progress => Device.BeginInvokeOnMainThread( () => progressCallback(progress) ) );
        }

        public async Task<bool> ContentDownloaded()
        {
            if( showModel == null ) {
                var response = await new WorkoutsController().ShowAsync( Id );
                showModel = response.Workout;
            }
            // Returns false at the first URL missing from Files, and true when every URL is
            // present, including when the list is empty.
            foreach( var url in showModel.ContentUrls() ) {
                if( !Resolver.Resolve<FileDownloader>().Files.ContainsKey( url ) ) 
                    return false;
            }
            return true;
        }

        [DataMember(Name = "id")]
        public long Id { get; set; }

        [DataMember(Name = "title")]
        public string Title { get; set; }

        [DataMember(Name = "sub_title")]
        public string SubTitle { get; set; }

        [DataMember(Name = "category_name")]
        public string CategoryName { get; set; }

        [DataMember(Name = "description")]
        public string Description { get; set; }

        [DataMember(Name = "visibility")]
        public VisibilityEnum Visibility { get; set; }
        [DataContract]
        public enum VisibilityEnum {
            [EnumMember(Value = "public")] Public = 0,
            [EnumMember(Value = "private")] Private = 1
        }


        [DataMember(Name = "starred")]
        public bool Starred { get; set; }

        [DataMember(Name = "logo_url")]
        public string LogoUrl { get; set; }

        [DataMember(Name = "landing_image_url")]
        public string LandingImageUrl { get; set; }

        [DataMember(Name = "total_time")]
        public long TotalTime { get; set; }
    }
}
