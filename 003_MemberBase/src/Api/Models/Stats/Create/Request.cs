/*
 * Builds a usage tick made of a feature name, an operation name, a free text status and a list of
 * data items. Each item pairs an optional id with an optional type naming the record kind.
 * DataItem sits at namespace level, outside Request, and TickHash refers to it.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

using App.Platform.Api;


namespace Member.Base.Api.Models.Stats.Create
{
    [DataContract]
    public class DataItem
    {
        public DataItem() { }
        [DataMember(Name = "id")]
        public long? Id { get; set; }
        /// <summary>
        /// Nullable, so an item can carry an id with no type.
        /// </summary>
        [DataMember(Name = "type")]
        public TypeEnum? Type { get; set; }
        [DataContract]
        public enum TypeEnum
        {
            /// <summary>
            /// The EnumMember values hold the double-colon strings, while the C# names replace each
            /// :: with an underscore.
            /// </summary>
            [EnumMember(Value = "Heritage::Workouts::Workout")]
            Heritage_Workouts_Workout,
            [EnumMember(Value = "Heritage::Media::Announcement")]
            Heritage_Media_Announcement
        }
    }

    [DataContract]
    public class Request : RequestMessage
    {
        public Request() { }
        [DataMember(Name = "tick")]
        public TickHash Tick { get; set; }

        [DataContract]
        public class TickHash
        {
            public TickHash() { }
            /// <summary>
            /// Not nullable and written even at the default, so a tick left unset reports feature
            /// application and operation play, which are the zero members.
            /// </summary>
            [DataMember(Name = "feature_name", EmitDefaultValue = true)]
            public FeatureNameEnum FeatureName { get; set; }
            [DataMember(Name = "operation_name", EmitDefaultValue = true)]
            public OperationNameEnum OperationName { get; set; }
            [DataMember(Name = "status")]
            public string Status { get; set; }
            [DataMember(Name = "data_items")]
            public List<DataItem> DataItems { get; set; }

            [DataContract]
            public enum FeatureNameEnum
            {
                [EnumMember(Value = "application")]
                Application,
                [EnumMember(Value = "workouts")]
                Workouts,
                [EnumMember(Value = "announcements")]
                Announcements
            }

            [DataContract]
            public enum OperationNameEnum
            {
                [EnumMember(Value = "play")]
                Play,
                [EnumMember(Value = "open")]
                Open,
                [EnumMember(Value = "view")]
                View
            }
        }
    }
}
