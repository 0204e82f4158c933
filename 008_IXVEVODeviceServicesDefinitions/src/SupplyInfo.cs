using System.Collections.Generic;
using System.Xml.Serialization;

namespace IXVEVO.DeviceServices.Definitions
{
    /// <summary>
    /// Ink names and display colors keyed by supply. The colors are #RRGGBB strings.
    /// </summary>
    public class SupplyAttributeValues
    {
        ///<summary>defines the cyan ink</summary>
        public const string CYAN_NAME = "cyan";

        ///<summary>defines the magenta ink</summary>
        public const string MAGENTA_NAME = "magenta";

        ///<summary>defines the yellow ink</summary>
        public const string YELLOW_NAME = "yellow";

        ///<summary>defines the black ink</summary>
        public const string BLACK_NAME = "black";

        ///<summary>defines the photo black ink</summary>
        public const string PHOTO_BLACK_NAME = "photo";


        /// <summary>defines the light black ink</summary>
        public const string LIGHT_BLACK_NAME = "light black";

        /// <summary>defines the Chromatic Red (special printer color) ink</summary>
        public const string CHROMATIC_RED_NAME = "chromatic-red";

        /// <summary>defines the matte black ink</summary>
        public const string MATTE_BLACK_NAME = "matte-black";

        /// <summary>defines the tri-color ink</summary>
        public const string TRICOLOR_NAME = "tri-color";

        /// <summary>defines the chromatic blue ink</summary>
        public const string CHROMATIC_BLUE_NAME = "chromatic-blue";

        /// <summary>defines the chromatic green ink</summary>
        public const string CHROMATIC_GREEN_NAME = "chromatic-green";

        /// <summary>defines the gray ink</summary>
        public const string GRAY_NAME = "gray";

        /// <summary>defines the light magenta ink</summary>
        public const string LIGHT_MAGENTA_NAME = "light magenta";

        /// <summary>defines the cyan ink color</summary>
        public const string CYAN_COLOR = "#0098CE";

        /// <summary>defines the magenta ink color</summary>
        public const string MAGENTA_COLOR = "#EA1D76";

        /// <summary>defines the yellow ink color</summary>
        public const string YELLOW_COLOR = "#FFD100";

        /// <summary>defines the black ink color</summary>
        public const string BLACK_COLOR = "#000000";

        /// <summary>defines the Photo Black ink color</summary>
        public const string PHOTO_BLACK_COLOR = "#232020";

        /// <summary>defines the Matte Black ink color</summary>
        public const string MATTE_BLACK_COLOR = "#44555F";

        /// <summary>defines the Chromatic Red ink color</summary>
        public const string CHROMATIC_RED_COLOR = "#EE2E22";

        /// <summary>defines the tri-color ink colors as a single string</summary>
        public const string TRICOLOR_COLOR = "#0098CE#EA1D76#FFD100";

        /// <summary>defines the Chromatic Blue ink color</summary>
        public const string CHROMATIC_BLUE_COLOR = "#1259A0";

        /// <summary>defines the Chromatic Green ink color</summary>
        public const string CHROMATIC_GREEN_COLOR = "#2D9A4E";

        /// <summary>defines the gray ink color</summary>
        public const string GRAY_COLOR = "#7E8083";

        /// <summary>defines the light magenta ink color</summary>
        public const string LIGHT_MAGENTA_COLOR = "#F39EC3";

        /// <summary>Defines the level that an ink is considered empty</summary>
        public const int EMPTY_THRESHOLD = 0;

        /// <summary>Defines the level that an ink is considered low</summary>
        public const int INK_LOW_THRESHOLD = 10;

        /// <summary>Defines the level that toner is considered low</summary>
        public const int BLACK_TONER_LOW_THRESHOLD = 10;

        /// <summary>Defines the level that color toner is considered low</summary>
        public const int COLOR_TONER_LOW_THRESHOLD = 6;

        /// <summary>The number to add to the low threshold to indicate a cartridge is approaching low</summary>
        public const int CARTRIDGE_LOW_THRESHOLD_MARGIN = 2;

        ///<summary>A Tri-color cartridge will have two supplies in the LEDM container entry</summary>
        public const int TRICOLOR_DEVICE_SUPPLY_COUNT = 2;
    }

    /// <summary>
    /// Per-supply state. SupplyName and SupplyColor are filled from SupplyCode by
    /// MapSupplyNameAndColorForLedmData.
    /// </summary>
    public class SupplyData
    {
        private SupplyCodes _supplyCode; // member variable
        private StatusType _supplyState; // member variable

        public string SupplyName { get; set; }
        public string SupplyColor { get; set; }

        /// <summary>
        /// The level is compared against the thresholds in SupplyAttributeValues. For example, an
        /// ink at 12 with INK_LOW_THRESHOLD 10 plus a margin of 2 is approaching low.
        /// </summary>
        public int SupplyLevel { get; set; }
        public string SupplyType { get; set; }

        // containerEntry.SupplyID subscriptions use this as their unique token
        public string SupplyId { get; set; }


        public string SupplyFamilyName { get; set; }

        public string SupplySerialNumber { get; set; }

        public string SupplyProductNumber { get; set; }

        /// <summary>
        /// Set to true by the mapping method for the CMY code and never reset to false there.
        /// </summary>
        public bool IsTriColor { get; set; }

        public string SupplyInstalled { get; set; }

        public List<string> SupplySupportedList { get; set; }

        public SupplyCodes SupplyCode
        {
            get { return _supplyCode; }
            set { _supplyCode = value; }
        }

        public string SupplyLabelCode { get; set; }

        public StatusType SupplyState
        {
            get { return _supplyState; }
            set
            {
                // Storing the state happens before the check, so the getter always reflects the
                // last assignment.
                _supplyState = value;

                // A missing or counterfeit cartridge clears SupplyInstalled, so no stale installed
                // name stays displayed. Leaving such a state does not restore the name.
                if (_supplyState == StatusType.eStatusCategory_CartridgeMissing
                    || _supplyState == StatusType.eStatusCategory_CartridgeCounterfeit)
                {
                    SupplyInstalled = null;
                }
            }
        }

        /// <summary>
        /// True if this supply is a subscription type, false if it is not.
        /// </summary>
        public bool IsSubscription { get; set; }

        /// <summary>
        /// Structure containing pending consumable action data
        /// </summary>
        public PendingConsumableActionData PendingActionData { get; set; }

        /// <summary>
        /// Structure containing recharge readiness info
        /// </summary>
        public RechargeReadinessInfo RechargeStateData { get; set; }

        /// <summary>
        /// Sets the name and color for known codes. Unknown codes return early and leave both
        /// values as they were, possibly null. The mapping never changes SupplyLevel or
        /// SupplyState.
        /// </summary>
        public void MapSupplyNameAndColorForLedmData()
        {
            // Determine the Ink Color, and the full Cartridge Name
            switch (SupplyCode)
            {
                // Placing the default branch first does not change the matching, since a switch
                // tests the case labels regardless of their order.
                default:
                    {
                        // this could be a new supply type, which we may not know what to do with
                        return;
                    }
                case SupplyCodes.K:
                    {
                        SupplyName = SupplyAttributeValues.BLACK_NAME;
                        SupplyColor = SupplyAttributeValues.BLACK_COLOR;
                        break;
                    }
                case SupplyCodes.Y:
                    {
                        SupplyName = SupplyAttributeValues.YELLOW_NAME;
                        SupplyColor = SupplyAttributeValues.YELLOW_COLOR;
                        break;
                    }
                case SupplyCodes.C:
                    {
                        SupplyName = SupplyAttributeValues.CYAN_NAME;
                        SupplyColor = SupplyAttributeValues.CYAN_COLOR;
                        break;
                    }
                case SupplyCodes.M:
                    {
                        SupplyName = SupplyAttributeValues.MAGENTA_NAME;
                        SupplyColor = SupplyAttributeValues.MAGENTA_COLOR;
                        break;
                    }
                case SupplyCodes.pK:
                    {
                        SupplyName = SupplyAttributeValues.PHOTO_BLACK_NAME;
                        SupplyColor = SupplyAttributeValues.PHOTO_BLACK_COLOR;
                        break;
                    }
                // CMY is the only code that sets IsTriColor. Its color is three #RRGGBB values
                // joined together, 21 characters long, in cyan, magenta, yellow order.
                case SupplyCodes.CMY:
                    {
                        IsTriColor = true;

                        SupplyName = SupplyAttributeValues.TRICOLOR_NAME;
                        SupplyColor = SupplyAttributeValues.TRICOLOR_COLOR;
                        break;
                    }
                case SupplyCodes.MK:
                    {
                        SupplyName = SupplyAttributeValues.MATTE_BLACK_NAME;
                        SupplyColor = SupplyAttributeValues.MATTE_BLACK_COLOR;
                        break;
                    }
                case SupplyCodes.CR:
                    {
                        SupplyName = SupplyAttributeValues.CHROMATIC_RED_NAME;
                        SupplyColor = SupplyAttributeValues.CHROMATIC_RED_COLOR;
                        break;
                    }
                case SupplyCodes.CB:
                    {
                        SupplyName = SupplyAttributeValues.CHROMATIC_BLUE_NAME;
                        SupplyColor = SupplyAttributeValues.CHROMATIC_BLUE_COLOR;
                        break;
                    }
                case SupplyCodes.CG:
                    {
                        SupplyName = SupplyAttributeValues.CHROMATIC_GREEN_NAME;
                        SupplyColor = SupplyAttributeValues.CHROMATIC_GREEN_COLOR;
                        break;
                    }
                case SupplyCodes.G:
                    {
                        SupplyName = SupplyAttributeValues.GRAY_NAME;
                        SupplyColor = SupplyAttributeValues.GRAY_COLOR;
                        break;
                    }
            }
        }
    }
}
