/*
 * Declares a bit-flag set of supply alerts and a holder for product-level settings.
 * SupplyAlertEnum gives each alert its own bit so that one ulong can carry any mix of them.
 * ProductSettingsContainer pairs country, language, auto-off interval and setup phase, with
 * defaults set in its constructor. The two types do not reference each other.
 */
using System;

namespace IXVEVO.DeviceServices.Definitions
{
    /// <summary>
    /// Flags on a ulong base: each member is a distinct power of two, from Audit = 1 (bit 0) to
    /// DrumHasFallen = 4398046511104 (bit 42), and Undefined = 0 means no bit is set. The 64-bit
    /// base is needed because values from ColorContamination1 = 4294967296 (bit 32) upward do not
    /// fit in 32 bits. Combine alerts with |, for example Audit | Expired = 1 + 2048 = 2049, and
    /// test one with (value &amp; Expired) != 0. HasFlag(Undefined) is always true, so check for no
    /// alerts with == Undefined. ColorContamination1, 4, 5 and 2 sit at bits 32, 33, 34 and 37, so
    /// the numeral in a name does not give its bit.
    /// </summary>
    [Flags]
    public enum SupplyAlertEnum : ulong
    {
        /// <summary>
        /// Undefined Try NoError
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// 1 
        /// </summary>
        Audit = 1,

        /// <summary>
        /// 2 
        /// </summary>
        ColorMixing = 2,

        /// <summary>
        /// 4 
        /// </summary>
        ColorWinterize = 4,

        /// <summary>
        /// 8 
        /// </summary>
        ConfigLocked = 8,

        /// <summary>
        /// 16 
        /// </summary>
        Contrast = 16,

        /// <summary>
        /// 32 
        /// </summary>
        CoverageLeveling = 32,

        /// <summary>
        /// 64 
        /// </summary>
        Curing = 64,

        /// <summary>
        /// 128 
        /// </summary>
        DurabilityRating = 128,

        /// <summary>
        /// 256 
        /// </summary>
        DynamicColorMixing = 256,

        /// <summary>
        /// 512 
        /// </summary>
        Expandability = 512,

        /// <summary>
        /// 1024 
        /// </summary>
        ExpandabilityStatus = 1024,

        /// <summary>
        /// 2048 
        /// </summary>
        Expired = 2048,

        /// <summary>
        /// 4096 
        /// </summary>
        FadingRating = 4096,

        /// <summary>
        /// 8192 
        /// </summary>
        FairlyLowBlackIntensity = 8192,

        /// <summary>
        /// 16384 
        /// </summary>
        FairlyLowCyanIntensity = 16384,

        /// <summary>
        /// 32768 
        /// </summary>
        FairlyLowMagentaIntensity = 32768,

        /// <summary>
        /// 65536 
        /// </summary>
        FairlyLowYellowIntensity = 65536,

        /// <summary>
        /// 131072 
        /// </summary>
        FinishPrinting = 131072,

        /// <summary>
        /// 262144 
        /// </summary>
        InkSystemError = 262144,

        /// <summary>
        /// 524288 
        /// </summary>
        Least50PercentRemain = 524288,

        /// <summary>
        /// 1048576 
        /// </summary>
        LowBlackIntensity = 1048576,

        /// <summary>
        /// 2097152 
        /// </summary>
        LowCyanIntensity = 2097152,

        /// <summary>
        /// 4194304 
        /// </summary>
        LowMagentaIntensity = 4194304,

        /// <summary>
        /// 8388608 
        /// </summary>
        LowYellowIntensity = 8388608,

        /// <summary>
        /// 16777216 
        /// </summary>
        NonGenuineRefill = 16777216,

        /// <summary>
        /// 33554432 
        /// </summary>
        ProtectionFilm = 33554432,

        /// <summary>
        /// 67108864 
        /// </summary>
        ReadyToPrint = 67108864,

        /// <summary>
        /// 134217728 
        /// </summary>
        Refilled = 134217728,

        /// <summary>
        /// 268435456 
        /// </summary>
        RemainPercentageUnknown = 268435456,

        /// <summary>
        /// 536870912 
        /// </summary>
        SNPMInstalled = 536870912,

        /// <summary>
        /// 1073741824 
        /// </summary>
        Tampering = 1073741824,

        /// <summary>
        /// 2147483648 
        /// </summary>
        UVProtectionRating = 2147483648,

        /// <summary>
        /// 4294967296 
        /// </summary>
        ColorContamination1 = 4294967296,

        /// <summary>
        /// 8589934592 
        /// </summary>
        ColorContamination4 = 8589934592,

        /// <summary>
        /// 17179869184 
        /// </summary>
        ColorContamination5 = 17179869184,

        /// <summary>
        /// 34359738368 
        /// </summary>
        MissingChip = 34359738368,

        /// <summary>
        /// 68719476736 
        /// </summary>
        BadAUClear = 68719476736,

        /// <summary>
        /// 137438953472 
        /// </summary>
        ColorContamination2 = 137438953472,

        /// <summary>
        /// 274877906944 
        /// </summary>
        FairlyLowBlackDrumLife = 274877906944,

        /// <summary>
        /// 549755813888 
        /// </summary>
        FairlyLowColorDrumLife = 549755813888,

        /// <summary>
        /// 1099511627776 
        /// </summary>
        LowBlackDrumLife = 1099511627776,

        /// <summary>
        /// 2199023255552 
        /// </summary>
        LowColorDrumLife = 2199023255552,

        /// <summary>
        /// 4398046511104 
        /// </summary>
        DrumHasFallen = 4398046511104
    }
    
    /// <summary>
    /// The constructor leaves CountryAndRegionName and DeviceLanguage null, unlike the tray and
    /// usage containers, which start their strings empty.
    /// </summary>
    public class ProductSettingsContainer
    {
        public string CountryAndRegionName { get; set; }
        public string DeviceLanguage { get; set; }
        public AutoOffInterval AutoOffInterval { get; set; }
        public OobePhaseEnum OobePhaseSetting { get; set; }

        public ProductSettingsContainer()
        {
            CountryAndRegionName = null;
            DeviceLanguage = null;
            // AutoOffIntervalNever is also that enum's 0 value, so this matches what an unset
            // field would hold anyway.
            AutoOffInterval = AutoOffInterval.AutoOffIntervalNever;
            OobePhaseSetting = OobePhaseEnum.Undefined;
        }
    }
}
