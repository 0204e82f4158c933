/*
 * Paper sizes with the PS_ prefix; PS_Undefined (0) is the default and PS_Automatic is 1.
 */
namespace IXVEVO.DeviceServices.Definitions
{
    public enum PaperSizeType
    {
        PS_Undefined,
        PS_Automatic,
        PS_Letter,
        PS_Legal,
        PS_A4,
        PS_Hagaki,
        PS_4x6in,
        PS_5x7in,
        PS_L,
        PS_10x15cm,
        PS_Postcard_JIS,
        PS_3x5in,
        PS_5x8in,
        PS_B5_JIS,
        PS_B6_JIS,
        PS_A5,
        PS_A6,
        PS_Envelope_10,
        PS_Envelope_B5,
        PS_Envelope_C5,
        PS_Envelope_C6,
        PS_Envelope_DL,
        PS_Envelope_Monarch,
        PS_Japanese_Chou_3,
        PS_Japanese_Chou_4,
        PS_16k_184x260mm,
        PS_16k_195x270mm,
        PS_16k_197x273mm,
        PS_Oficio_8_5x13in,
        PS_Oficio_216x340mm,
        PS_Executive,
        PS_Statement,
        PS_13x18cm,
        PS_20x25cm,
        /// <summary>
        /// PS_A3 (34) and PS_A3_297x420mm (36) are separate members, so an equality check treats
        /// them as different sizes.
        /// </summary>
        PS_A3,
        PS_Ledger_11x17,
        PS_A3_297x420mm
    }
}
