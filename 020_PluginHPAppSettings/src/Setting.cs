using System;
using System.Collections.Generic;
using System.Linq;

namespace Plugin.HPAppSettings
{
    /// <summary>
    /// Represents a setting
    /// </summary>
    public class Setting
    {
        /// <summary>
        /// Settings are looked up by this name within one settings file.
        /// </summary>
        public String SettingName { get; set; }
        public String SettingValue { get; set; }
        public String SettingVersion { get; set; }

        /// <summary>
        /// represents a setting.  Group of these classes is returned from the Asynchronous
        /// Storage Request layer.
        /// </summary>
        public Setting()
        {

        }

        public override string ToString()
        {
            // Null properties appear as empty text here, since string.Format writes nothing for a
            // null argument.
            return string.Format("Setting[name={0}, value={1}, version={2}]", SettingName, SettingValue, SettingVersion);
        }
    }


    /// <summary>
    /// Represents a visited page and its visitors
    /// </summary>
    public class VisitedPage
    {
        public String PageName { get; set; }
        /// <summary>
        /// Not set by the constructor, so it stays null until assigned; check for null before
        /// adding a visitor.
        /// </summary>
        public List<String> Visitors { get; set; }

        public VisitedPage()
        {

        }
    }


}
