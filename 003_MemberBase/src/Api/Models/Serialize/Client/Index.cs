/*
 * Data-contract shape for a client list entry: identity, contact and address strings, disabled
 * state, several codes and identifiers, a nested country and a list of allocated users. Most
 * fields are strings and only a few are value types (Sex, Disabled), which always serialize with a
 * value. DisabledUntil and AllocatedTrainers are nullable and can be absent. The nested Country
 * and AllocatedTo reuse the serialized Country Index and User Lookup types, so changes to those
 * types change this payload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using NodaTime;
using Member.Base.Api.Models.Serialize.Country;
using Member.Base.Api.Models.Serialize.User;

namespace Member.Base.Api.Models.Serialize.Client
{
    [DataContract]
    public class Index
    {
        public Index() { }

        [DataMember(Name = "id")]
        public long Id { get; set; }

        /// <summary>
        /// Combined forename, middle name and surname
        /// </summary>
        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "email")]
        public string Email { get; set; }

        [DataMember(Name = "title")]
        public string Title { get; set; }

        [DataMember(Name = "phone_no")]
        public string PhoneNo { get; set; }

        [DataMember(Name = "mobile_no")]
        public string MobileNo { get; set; }

        [DataMember(Name = "work_no")]
        public string WorkNo { get; set; }

        /// <summary>
        /// true if user is male, false if user is female
        /// </summary>
        [DataMember(Name = "sex")]
        public bool Sex { get; set; }

        /// <summary>
        /// Kept as a string, not a date type, so this type does no parsing or format check.
        /// </summary>
        [DataMember(Name = "dob")]
        public string Dob { get; set; }

        [DataMember(Name = "town")]
        public string Town { get; set; }

        [DataMember(Name = "address_1")]
        public string Address1 { get; set; }

        [DataMember(Name = "address_2")]
        public string Address2 { get; set; }

        [DataMember(Name = "address_3")]
        public string Address3 { get; set; }

        /// <summary>
        /// Plain bool; DisabledUntil and DisabledDescription are separate fields that this type
        /// does not tie to it.
        /// </summary>
        [DataMember(Name = "disabled")]
        public bool Disabled { get; set; }

        /// <summary>
        /// Nullable NodaTime LocalDate, a date with no time or zone; null means no date was given.
        /// </summary>
        [DataMember(Name = "disabled_until")]
        public LocalDate? DisabledUntil { get; set; }

        [DataMember(Name = "disabled_description")]
        public string DisabledDescription { get; set; }

        [DataMember(Name = "alt_id")]
        public string AltId { get; set; }

        /// <summary>
        /// bool?, so beside true and false it can be unset.
        /// </summary>
        [DataMember(Name = "allocated_trainers")]
        public bool? AllocatedTrainers { get; set; }

        [DataMember(Name = "appointment_permission_code")]
        public string AppointmentPermissionCode { get; set; }

        /// <summary>
        /// Several ids travel in one string; any splitting is left to the reader of this type.
        /// </summary>
        [DataMember(Name = "disability_ids")]
        public string DisabilityIds { get; set; }

        [DataMember(Name = "nomical_user_id")]
        public string NomicalUserId { get; set; }

        [DataMember(Name = "access_pin")]
        public string AccessPin { get; set; }

        [DataMember(Name = "network_membership_number")]
        public string NetworkMembershipNumber { get; set; }

        [DataMember(Name = "image_url")]
        public string ImageUrl { get; set; }

        [DataMember(Name = "country")]
        public Models.Serialize.Country.Index Country { get; set; }

        /// <summary>
        /// A list that starts null, since the constructor does not create it.
        /// </summary>
        [DataMember(Name="allocated_to")]
        public List<Models.Serialize.User.Lookup> AllocatedTo { get; set; }
    }
}
