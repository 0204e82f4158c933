/*
 * Holds setup and consumable status values. The constructor starts both flags false and the state
 * string empty rather than null. It sets PercentageLevelRemaining to -1 as a marker until a level
 * is assigned.
 */
namespace IXVEVO.DeviceServices.Definitions
{
    public class ConsumerConfigOobeInfoContainer
    {
        public bool IsSetup { get; set; }
        public bool IsTrail { get; set; }
        public string ConsumableStateAsString { get; set; }
        public decimal PercentageLevelRemaining { get; set; }

        public ConsumerConfigOobeInfoContainer()
        {
            IsSetup = false;
            IsTrail = false;
            ConsumableStateAsString = "";
            PercentageLevelRemaining = -1;
        }
    }
}
