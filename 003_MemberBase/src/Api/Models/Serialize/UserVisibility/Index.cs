/*
 * Lists user roles for visibility, each serialized under a string equal to its member name.
 */
using System.Runtime.Serialization;

namespace Member.Base.Api.Models.Serialize.UserVisibility
{
    /// <summary>
    /// Members take implicit values from zero in declaration order. Inserting a member shifts the
    /// numbers of those after it, though not their serialized strings.
    /// </summary>
    [DataContract]
    public enum Index
    {
        [EnumMember(Value = "Client")]
        Client,
        [EnumMember(Value = "Trainer")]
        Trainer,
        [EnumMember(Value = "Manager")]
        Manager,
        [EnumMember(Value = "IndependentTrainer")]
        IndependentTrainer,
        [EnumMember(Value = "ContentProvider")]
        ContentProvider,
        [EnumMember(Value = "ContentUser")]
        ContentUser,
        [EnumMember(Value = "SjdAccountant")]
        SjdAccountant,
        [EnumMember(Value = "Administrator")]
        Administrator,
        [EnumMember(Value = "FrontHouseManager")]
        FrontHouseManager,
        [EnumMember(Value = "PtManager")]
        PtManager
    }
}
