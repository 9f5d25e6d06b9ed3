/*
 * Defines the version check bodies. The request names an app and platform; the response returns a
 * version string and a URL.
 */
using System.Runtime.Serialization;
using App.Platform.Api;

namespace Member.Base.Api.Models.Versions.Check
{
    [DataContract]
    public class Request : RequestMessage {
        public Request(){}

        [DataMember(Name = "app")]
        public string App { get; set; }

        /// <summary>
        /// Platform is a non-nullable enum, so when it is not set it holds Ios, the first member.
        /// </summary>
        [DataMember(Name = "platform")]
        public PlatformEnum Platform { get; set; }

        [DataContract]
        public enum PlatformEnum
        {
            /// <summary>
            /// The enum serializes as lowercase ios or android through EnumMember values.
            /// </summary>
            [EnumMember(Value = "ios")]
            Ios,
            [EnumMember(Value = "android")]
            Android
        }
    }

    [DataContract]
    public class Response : ResponseMessage {
        public Response(){}

        [DataMember(Name = "version")]
        public string Version { get; set; }

        [DataMember(Name = "url")]
        public string Url { get; set; }
    }
}
