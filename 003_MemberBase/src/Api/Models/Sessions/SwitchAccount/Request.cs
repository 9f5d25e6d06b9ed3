/*
 * Sends the target user_id as a plain long with EmitDefaultValue true, so an unset id goes out as
 * 0.
 */
using System.Runtime.Serialization;

using App.Platform.Api;


namespace Member.Base.Api.Models.Sessions.SwitchAccount
{
    [DataContract]
    public class Request : RequestMessage
    {
        public Request() { }
        [DataMember(Name = "user_id", EmitDefaultValue = true)]
        public long UserId { get; set; }
    }
}
