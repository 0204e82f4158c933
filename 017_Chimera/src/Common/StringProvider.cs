/*
 * Supplies display text through a replaceable ILocalizedStringProvider, created on first read as
 * DefaultStringProvider. The default maps a handful of IDs to fixed English text, some with {0}
 * placeholders for string.Format, and otherwise derives text from the ID itself.
 */
namespace Chimera.Common
{
    public class StringProvider
    {
        private static ILocalizedStringProvider _instance;
        public static ILocalizedStringProvider Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DefaultStringProvider();
                }
                return _instance;
            }
            set
            {
                _instance = value;
            }
        }
    }

    public class DefaultStringProvider : ILocalizedStringProvider
    {
        public string GetLocalizedString(string StringID)
        {
            if (StringID == "DeviceAssignment_Any")
            {
                return "Ask when Scanning";
            }
            if (StringID == "SelectScanner")
            {
                return "Select Scanner";
            }
            if (StringID == "ShortcutName_Copy")
            {
                return "_Copy";
            }
            if (StringID == "ShortcutName_Replay")
            {
                return "Replay_";
            }
            if (StringID == "ShortcutName_Replay")
            {
                return "Replay_";
            }
            if (StringID == "ScanStatus_Scanning")
            {
                return "Scanning page {0}";
            }
            if (StringID == "ShortcutName_ScanTo")
            {
                return "Scan to {0}";
            }
            // Other IDs return the text after the first underscore: "Alpha_Beta" gives "Beta",
            // "A_B_C" gives "B", and an ID with no underscore comes back unchanged.
            var tmp = StringID.Split('_');
            if (tmp.GetUpperBound(0) > 0)
                return tmp[1];
            else
            { 
                return StringID;
            }
        }
    }
}
