/*
 * Holds one string ID and its integer state, the entry type that AppSettings keeps in AppStates.
 */
namespace Chimera.ViewModels
{
    public class StatePair
    {
        public StatePair()
        {
        }

        public StatePair(string id, int state)
        {
            ID = id;
            State = state;
        }

        public string ID { get; set; }
        public int State { get; set; }
    }
}
