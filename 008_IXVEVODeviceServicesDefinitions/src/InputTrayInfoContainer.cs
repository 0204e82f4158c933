/*
 * Holds a tray's media state, its stack height as text and the default input bin. The constructor
 * starts both enums Undefined and StackHeight empty, the same members and defaults as
 * MediaHandlingInfoContainer.
 */
namespace IXVEVO.DeviceServices.Definitions
{
    public class InputTrayInfoContainer
    {
        public MediaStatesEnum InputTrayMediaState { get; set; }
        public string StackHeight { get; set; }
        public InputBinEnum DefaultInputTray { get; set; }

        public InputTrayInfoContainer()
        {
            InputTrayMediaState = MediaStatesEnum.Undefined;
            StackHeight = "";
            DefaultInputTray = InputBinEnum.Undefined;
        }
    }
}
