/*
 * Defines the JSON shape of one exercise, mapping snake_case keys onto properties and two nested
 * video records. Because the class carries DataContract, only DataMember properties are
 * serialized, so the computed Duration is never read from or written to JSON. Duration combines
 * the timing fields differently depending on Kind.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.Excercise
{
    [DataContract]
    public class Show
    {
        public Show() {}

        [DataMember(Name = "id")]
        public long Id { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "kind")]
        public KindEnum Kind { get; set; }
        /// <summary>
        /// The EnumMember values are the wire strings for serializers that honour them; "Sets/Reps"
        /// cannot be an identifier, so the member is named Sets_Reps.
        /// </summary>
        [DataContract]
        public enum KindEnum{
            [EnumMember(Value = "Tabata")]  Tabata = 0,
            [EnumMember(Value = "Time")]    Time = 1,
            [EnumMember(Value = "Sets/Reps")]   Sets_Reps = 2,
        }


        [DataMember(Name = "notes")]
        public string Notes { get; set; }

        [DataMember(Name = "cycles")]
        public long Cycles { get; set; }

        [DataMember(Name = "sessions")]
        public long Sessions { get; set; }

        [DataMember(Name = "prepare")]
        public long Prepare { get; set; }

        [DataMember(Name = "work")]
        public long Work { get; set; }

        [DataMember(Name = "rest")]
        public long Rest { get; set; }

        [DataMember(Name = "thumbnail_url")]
        public string ThumbnailUrl { get; set; }

        [DataMember(Name = "total_time")]
        public long TotalTime { get; set; }

        /// <summary>
        /// For Tabata, each cycle is one work plus one rest interval, and each session is one
        /// prepare plus all its cycles, e.g. Prepare 10, Work 20, Rest 10, Cycles 8, Sessions 2
        /// gives (10 + 30 * 8) * 2 = 500. Every other kind returns Work alone and ignores the other
        /// counters.
        /// </summary>
        public long Duration {
            get {
                if( Kind == KindEnum.Tabata ) {
                    return ( Prepare + ( Work + Rest ) * Cycles ) * Sessions;
                }
                return Work;
            }
        }

        [DataMember(Name = "loop_video")]
        public LoopVideoHash LoopVideo { get; set; }

        [DataMember(Name = "preview_video")]
        public PreviewVideoHash PreviewVideo { get; set; }

        [DataMember(Name = "prepare_audio_file_url")]
        public string PrepareAudioFileUrl { get; set; }
        [DataMember(Name = "work_audio_file_url")]
        public string WorkAudioFileUrl { get; set; }
        [DataMember(Name = "rest_audio_file_url")]
        public string RestAudioFileUrl { get; set; }

        /// <summary>
        /// LoopVideoHash and PreviewVideoHash carry the same four keys but stay separate types.
        /// </summary>
        [DataContract]
        public class LoopVideoHash
        {
            public LoopVideoHash() {}

            [DataMember(Name = "player_url")]
            public string PlayerUrl { get; set; }

            [DataMember(Name = "file_url")]
            public string FileUrl { get; set; }

            [DataMember(Name = "sub_title")]
            public string SubTitle { get; set; }

            [DataMember(Name = "description")]
            public string Description { get; set; }
        }

        [DataContract]
        public class PreviewVideoHash
        {
            public PreviewVideoHash() {}

            [DataMember(Name = "player_url")]
            public string PlayerUrl { get; set; }

            [DataMember(Name = "file_url")]
            public string FileUrl { get; set; }

            [DataMember(Name = "sub_title")]
            public string SubTitle { get; set; }

            [DataMember(Name = "description")]
            public string Description { get; set; }
        }
    }
}
