/*
 * Names the mobile application sections and their snake_case serialized values, with two aliases.
 */
using System.Runtime.Serialization;

namespace Member.Base.Api.Models.Serialize.MobileApplicationSection
{
    [DataContract]
    public enum Section
    {
        [EnumMember(Value = "timetable")]
        Timetable,
        [EnumMember(Value = "trainers")]
        Trainers,
        [EnumMember(Value = "classes")]
        Classes,
        [EnumMember(Value = "products")]
        Products,
        /// <summary>
        /// Services and Classes share one underlying value, so code cannot tell them apart and both
        /// serialize as classes.
        /// </summary>
        Services = Classes,
        Packages = Products
    }
}
