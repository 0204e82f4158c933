using System;
using System.Collections.Generic;

namespace IXVEVO.DeviceServices.Definitions
{
    /// <summary>
    /// This strcuture consists of 
    /// Vsa Code, and its type
    /// </summary>
    public sealed class VsaCodeInfo
    {
        /// <summary>
        /// Type of Severity
        /// </summary>
        public SeverityType SeverityType { get; set; }

        /// <summary>
        /// Unique Number for every Rule 
        /// </summary>
        public UInt64 RuleNumber { get; set; }
    }

    /// <summary>
    /// SelectedAction starts as DefaultAction and changes with user choices; it should be one of
    /// SupportedActionsList.
    /// </summary>
    public sealed class PendingConsumableActionData
    {
        /// <summary>
        /// This represents which supply is pending
        /// The value includes: "cyan", "magenta", "yellow", "black", 
        /// "photo", "tri-color", "chromatic blue/red/etc.", etc. 
        /// It is consumable color.
        /// </summary>
        public ConsumableLableCodesEnum SupplyColor
        {
            get;
            set;
        }

        /// <summary>
        /// This represents the state of supply
        /// </summary>
        public ConsumableStateEnum SupplyState
        {
            get;
            set;
        }

        /// <summary>
        /// This represents the default action.
        /// The value includes:  "connect", "pend_x", "pend_y",
        /// "dismiss_x", etc. Where X is the number of days to pend
        /// when X days pend is chosen. For more examples, see the
        /// PS.
        /// </summary>
        public ConsumableStateActionEnum DefaultAction
        {
            get;
            set;
        }

        /// <summary>
        /// This represents the current selected action
        /// such as default action would be stored here when page
        /// starts. If the user then changes another function this 
        /// variable will be updated or "touched".
        /// </summary>
        public ConsumableStateActionEnum SelectedAction
        {
            get;
            set;
        }

        /// <summary>
        /// This is a list of the supported actions presented by the manifest constant, CONSUMABLE_STATE_ACTION
        /// </summary>
        public List<ConsumableStateActionEnum> SupportedActionsList
        {
            get;
            set;
        }

        public AcknowledgementTypeEnum AcknowledgementType
        {
            get;
            set;
        }

        /// <summary>
        /// This is used to control messages such as why
        /// pend may be presented or why pend might be locked
        /// on the UI.
        /// </summary>
        public SupportMessageTypeEnum SupportMsg
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Holds recharge readiness information of a supply.
    /// </summary>
    public sealed class RechargeReadinessInfo
    {
        /// <summary>
        /// Number of recharges that are allowed
        /// This value is read only from the printer.
        /// Uint32
        /// </summary>
        public int NumRechargesAllowed
        {
            // The printer reports this as unsigned 32-bit, but it is held in an int, so values
            // above int.MaxValue would not fit.
            get;
            set;
        }

        /// <summary>
        /// State of recharge.
        /// Enum
        /// </summary>
        public RechargeStateEnum RechargeStateType
        {
            get;
            set;
        }
    }
}
