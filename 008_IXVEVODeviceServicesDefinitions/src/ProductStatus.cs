
namespace IXVEVO.DeviceServices.Definitions
{
    /// <summary>
    /// Class used to contain product status information.
    /// Each list returned to caller contains 1 instance of this class.
    /// </summary>
    public sealed class ProductStatus
    {
        /// <summary>
        /// Gets or sets the category class (StatusType) for a status list.
        /// </summary>
        public StatusType Category
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the string ID number.
        /// </summary>
        public string StringId
        {
            // This is a string ID and is kept separate from LocString, so one entry can be
            // displayed in any language while EnglishString stays fixed.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the localized/translated string (to display)
        /// </summary>
        public string LocString
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the language code used for the localized string.
        /// </summary>
        public string Lang
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the English string. 
        /// </summary>
        public string EnglishString
        {
            get;
            set;
        }
    }
}
