/*
 * Holds a contact's display name and a list of per-type details, email or fax, each with work,
 * personal and further values. Both lists are created empty and have no setter, so callers fill
 * them in place.
 */
using System;
using System.Collections.Generic;


namespace IXVEVO.SystemUtilities.Abstractions
{
    public enum ContactInfoType
    {
        Email,
        Fax
    }

    public sealed class ContactInfoDetails
    {
        public ContactInfoDetails(ContactInfoType type)
        {
            Type = type;
            Others = new List<string>();
        }

        public ContactInfoType Type { get; }

        public string Work { get; set; }

        public string Personal { get; set; }

        public List<string> Others { get; }

    }

    public sealed class ContactInfo
    {
        public string DisplayName { get; set; }

        public List<ContactInfoDetails> Details { get; }

        public ContactInfo()
        {
            Details = new List<ContactInfoDetails>();
        }
    }
}
