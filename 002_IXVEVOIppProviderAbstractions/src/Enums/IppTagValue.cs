using System;

namespace IXVEVO.IppProvider.Abstractions.Enums
{
    /// <summary>
    /// Identifier for a known attribute tag.
    /// </summary>
    public enum IppTagValue
    {
        /// <summary>
        /// Invalid tag.
        /// </summary>
        IppTagZero = 0x00,

        /// <summary>
        /// Operation group attribute(s).
        /// </summary>
        IppTagOperation = 0x01,

        /// <summary>
        /// Job group attribute(s).
        /// </summary>
        IppTagJob = 0x02,

        /// <summary>
        /// End of attributes.
        /// </summary>
        IppTagEnd = 0x03,

        /// <summary>
        /// Printer group attribute(s).
        /// </summary>
        IppTagPrinter = 0x04,

        /// <summary>
        /// Unsupported attribute group attribute(s).
        /// </summary>
        IppTagUnsupportedGroup = 0x05,

        /// <summary>
        /// Subscription group attribute(s).
        /// </summary>
        IppTagSubscription = 0x06,

        /// <summary>
        /// Event notification group attribute(s)
        /// </summary>
        IppTagEventNotification = 0x07,

        /// <summary>
        /// Unsupported attribute
        /// </summary>
        IppTagUnsupportedValue = 0x10,

        /// <summary>
        /// Default attribute value.
        /// </summary>
        IppTagDefault = 0x11,

        /// <summary>
        /// Unknown attribute,
        /// </summary>
        IppTagUnknown = 0x12,

        /// <summary>
        /// No value attribute.
        /// </summary>
        IppTagNovalue = 0x13,

        /// <summary>
        /// Not Settable Attribute
        /// </summary>
        IppTagNotsettable = 0x15,

        /// <summary>
        /// Admin-defined Attribute
        /// </summary>
        IppTagAdmindefine = 0x17,

        /// <summary>
        /// 32-bit signed integer value follows (MSB first).
        /// </summary>
        IppTagInteger = 0x21,

        /// <summary>
        /// Boolean value follows one byte (0=false, 1=true).
        /// </summary>
        IppTagBoolean = 0x22,

        /// <summary>
        /// 32-bit unsigned enumerated value follows (MSB first).
        /// </summary>
        IppTagEnum = 0x23,


        /// <summary>
        /// String
        /// </summary>
        IppTagString = 0x30,

        /// <summary>
        /// Date/time value follows.
        /// </summary>
        IppTagDate = 0x31,

        /// <summary>
        /// 2-byte resolution string follows (YP, XP & 3 = LF).
        /// </summary>
        IppTagResolution = 0x32,

        /// <summary>
        /// 2-byte range follows (MSB first).
        /// </summary>
        IppTagRange = 0x33,

        /// <summary>
        /// Member attributes (1setOfX attribute).
        /// </summary>
        IppTagBeginCollection = 0x34,

        /// <summary>
        /// 2-byte length follows (MSB first).
        /// </summary>
        IppTagTextlang = 0x35,

        /// <summary>
        /// 2-byte length follows (MSB first).
        /// </summary>
        IppTagNamelang = 0x36,

        /// <summary>
        /// End of collection.
        /// </summary>
        IppTagEndCollection = 0x37,

        /// <summary>
        /// 2-byte length follows (MSB).
        /// </summary>
        IppTagText = 0x41,

        /// <summary>
        /// 2-byte length follows (MSB first).
        /// </summary>
        IppTagName = 0x42,

        /// <summary>
        /// 2-byte length follows (MSB first).
        /// </summary>
        IppTagKeyword = 0x44,

        /// <summary>
        /// 2-byte length follows (MSB first).
        /// </summary>
        IppTagUri = 0x45,

        /// <summary>
        /// 2-byte length follows (MSB first).
        /// </summary>
        IppTagUrischeme = 0x46,

        /// <summary>
        /// 2-byte length follows (MSB first).
        /// </summary>
        IppTagCharset = 0x47,

        /// <summary>
        /// 2-byte length follows (MSB first).
        /// </summary>
        IppTagLanguage = 0x48,

        /// <summary>
        /// 2-byte length follows (MSB first).
        /// </summary>
        IppTagMimetype = 0x49,

        /// <summary>
        /// 2-byte length follows (MSB first).
        /// </summary>
        IppTagMembername = 0x4A,

        /// <summary>
        /// Null
        /// </summary>
        IppNull = 0x1F40,
    }
}
