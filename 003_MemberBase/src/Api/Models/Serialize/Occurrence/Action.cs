/*
 * Lists the actions on an occurrence and maps each to its snake_case serialized string.
 */
using System.Runtime.Serialization;

namespace Member.Base.Api.Models.Serialize.Occurrence
{
    [DataContract]
    public enum Action
    {
        [EnumMember(Value = "join")]
        Join,
        [EnumMember(Value = "cancel")]
        Cancel,
        [EnumMember(Value = "leave")]
        Leave,
        [EnumMember(Value = "decline")]
        Decline,
        [EnumMember(Value = "late_cancel")]
        LateCancel,
        [EnumMember(Value = "wait")]
        Wait,
        /// <summary>
        /// Book is the same underlying value as Join, so a booking is serialized as join.
        /// </summary>
        Book = Join
    }
}
