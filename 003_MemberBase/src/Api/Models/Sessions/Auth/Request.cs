/*
 * Carries the sign-in request. It can hold a token, an optional club id, a nested group of code,
 * token and redirect URL, an email and password, and a list of role names.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

using App.Platform.Api;


namespace Member.Base.Api.Models.Sessions.Auth
{
    [DataContract]
    public class Request : RequestMessage
    {
        public Request() { }
        [DataMember(Name = "brasalia_token")]
        public string BrasaliaToken { get; set; }
        /// <summary>
        /// Nullable, so the club can be left unset.
        /// </summary>
        [DataMember(Name = "club_id")]
        public long? ClubId { get; set; }
        [DataMember(Name = "dll")]
        public DllHash Dll { get; set; }
        [DataMember(Name = "email")]
        public string Email { get; set; }
        [DataMember(Name = "password")]
        public string Password { get; set; }
        /// <summary>
        /// Role names are plain strings, and a null list and an empty list are different values to
        /// the serializer.
        /// </summary>
        [DataMember(Name = "roles")]
        public List<string> Roles { get; set; }

        [DataContract]
        public class DllHash
        {
            public DllHash() { }
            [DataMember(Name = "code")]
            public string Code { get; set; }
            [DataMember(Name = "token")]
            public string Token { get; set; }
            [DataMember(Name = "redirect_url")]
            public string RedirectUrl { get; set; }
        }
    }
}
