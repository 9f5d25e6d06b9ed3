/*
 * Holds the change-password payload. The same class is used for the request user and the response
 * user, so Errors travels in both directions.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;


namespace Member.Base.Api.Models.Serialize.User
{
    [DataContract]
    public class Password
    {
        public Password() { }
        [DataMember(Name = "current_password")]
        public string CurrentPassword { get; set; }
        /// <summary>
        /// NewPassword maps to the contract name password, not new_password.
        /// </summary>
        [DataMember(Name = "password")]
        public string NewPassword { get; set; }
        [DataMember(Name = "password_confirmation")]
        public string PasswordConfirmation { get; set; }
        [DataMember(Name = "errors")]
        public List<Serialize.Error.Index> Errors { get; set; }
    }
}
