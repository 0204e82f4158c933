/*
 * Holds data for remote authentication: what a device can do, which methods are switched on, and a
 * session's address, id and status. Both capability holders are read-only after construction.
 * Every constructor parameter is optional, so a bare new call reports nothing supported and both
 * UI values Unknown. The config and session holders are plain settable bags.
 * AwcCapabilitiesContainer repeats the push-button and PIN-label fields of
 * RemoteAuthCapabilitiesContainer and adds token, 2.4 GHz and 5 GHz support.
 */
using System;

namespace IXVEVO.DeviceServices.Definitions
{
    public class RemoteAuthCapabilitiesContainer
    {
        /// <summary>
        /// The two bool parameters come first, so swapping them in a positional call still
        /// compiles. Named arguments keep each flag tied to its property.
        /// </summary>
        public RemoteAuthCapabilitiesContainer(bool isPushButtonSupported = false, bool isPinLabelSupported = false, SecureConfigPushButtonUiType uiType = SecureConfigPushButtonUiType.Unknown, SecureConfigPinLabelLocation pinLabelLocation=SecureConfigPinLabelLocation.Unknown)
        {
            IsPushButtonSupported = isPushButtonSupported;
            IsPinLabelSupported = isPinLabelSupported;
            PushButtonUiType = uiType;
            PinLabelLocation = pinLabelLocation;
        }
        
        public bool IsPushButtonSupported { get; }
        public bool IsPinLabelSupported { get; }
        public SecureConfigPushButtonUiType PushButtonUiType { get; }
        public SecureConfigPinLabelLocation PinLabelLocation { get; }
    }
    
    public class RemoteAuthConfigContainer
    {
        public bool IsPushButtonEnabled { get; set; }
        public bool IsPinLabelEnabled { get; set; }
    }
    
    public class RemoteAuthSession
    {
        /// <summary>
        /// SessionUrl is a System.Uri, imported above, so it holds a parsed address rather than raw
        /// text.
        /// </summary>
        public Uri SessionUrl { get; set; }
        public string SessionId { get; set; }
        public RemoteAuthSessionStatus Status { get; set; }
    }
    
    public class AwcCapabilitiesContainer
    {
        /// <summary>
        /// Five bool parameters lead the list, so positional calls can mix them up without a
        /// compile error. For example, new AwcCapabilitiesContainer(true, is5_0GHzSupported: true)
        /// sets only token and 5 GHz support and leaves the rest false or Unknown.
        /// </summary>
        public AwcCapabilitiesContainer(bool isTokenSupported=false, 
                                       bool isPushButtonSupported = false, 
                                       bool isPinLabelSupported = false, 
                                       bool is2_4GHzSupported=false, 
                                       bool is5_0GHzSupported=false, 
                                       SecureConfigPushButtonUiType uiType = SecureConfigPushButtonUiType.Unknown, 
                                       SecureConfigPinLabelLocation pinLabelLocation=SecureConfigPinLabelLocation.Unknown)
        {
            IsTokenSupported = isTokenSupported;
            IsPushButtonSupported = isPushButtonSupported;
            IsPinLabelSupported = isPinLabelSupported;
            Is2_4GHzSupported = is2_4GHzSupported;
            Is5_0GHzSupported = is5_0GHzSupported;
            PushButtonUiType = uiType;
            PinLabelLocation = pinLabelLocation;
        }

        public bool IsTokenSupported { get; }
        public bool IsPushButtonSupported { get; }
        public bool IsPinLabelSupported { get; }
        public bool Is2_4GHzSupported { get; }
        public bool Is5_0GHzSupported { get; }
        public SecureConfigPushButtonUiType PushButtonUiType { get; }
        public SecureConfigPinLabelLocation PinLabelLocation { get; }
    }
}
