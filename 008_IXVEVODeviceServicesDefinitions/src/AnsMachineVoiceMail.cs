/*
 * Picks one of voice mail, answering machine or neither; Neither is 0, the default.
 */
namespace IXVEVO.DeviceServices.Definitions
{
    public enum AnsMachineVoiceMail
    {
        Neither,
        
        VoiceMail,
        
        AnsweringMachine
    }
}
