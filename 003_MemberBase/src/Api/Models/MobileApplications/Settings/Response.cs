/*
 * Response holding two independent lists, buttons and sections, each of its matching serialized
 * Index type. It declares no constructor, so both lists stay null until a caller assigns them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using NodaTime;
using Member.Base.Api.Models.Serialize.MobileApplicationButton;
using Member.Base.Api.Models.Serialize.MobileApplicationSection;

namespace Member.Base.Api.Models.MobileApplications.Settings
{
    [DataContract]
    public class Response : App.Platform.Api.ResponseMessage
    {
        [DataMember(Name="buttons")]
        public List<Models.Serialize.MobileApplicationButton.Index> Buttons { get; set; }

        [DataMember(Name="sections")]
        public List<Models.Serialize.MobileApplicationSection.Index> Sections { get; set; }
    }
}
