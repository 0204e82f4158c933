/*
 * Holds a media state, stack height as text and default input bin. The constructor starts both
 * enums Undefined and StackHeight empty, matching InputTrayInfoContainer member for member.
 */
namespace IXVEVO.DeviceServices.Definitions
{
    public class MediaHandlingInfoContainer
    {
        public MediaStatesEnum InputTrayMediaState { get; set; }
        public string StackHeight { get; set; }
        public InputBinEnum DefaultInputTray { get; set; }

        public MediaHandlingInfoContainer()
        {
            InputTrayMediaState = MediaStatesEnum.Undefined;
            StackHeight = "";
            DefaultInputTray = InputBinEnum.Undefined;
        }
    }
}
