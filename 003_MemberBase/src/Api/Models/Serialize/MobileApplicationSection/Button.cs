/*
 * Maps the two button positions to the snake_case strings used when serialized.
 */
using System.Runtime.Serialization;

namespace Member.Base.Api.Models.Serialize.MobileApplicationSection
{
    [DataContract]
    public enum Button
    {
        [EnumMember(Value = "left_button")]
        LeftButton,
        [EnumMember(Value = "right_button")]
        RightButton
    }
}
