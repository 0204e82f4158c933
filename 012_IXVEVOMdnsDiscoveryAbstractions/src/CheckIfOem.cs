using System;

namespace IXVEVO.MdnsDiscovery.Abstractions
{
    /// <summary>
    /// This module contains methods which...
    /// Checks if the manufacturer contains 'MellaDor' or starts with 'IXVEVO ', if the product string starts with 'IXVEVO ' or '(IXVEVO ',
    /// or if the model name names a supported printer family (e.g. contains 'LASER' or starts with 'LJ')
    /// </summary>
    public static class CheckIfOem
    {
        /// <summary>
        /// Checks if the device is a supported hp printer
        /// </summary>
        /// <param name="modelName">model name</param>
        /// <returns>true if model is supported printer; otherwise, false.</returns>
        public static bool CheckForSupportedModel(string modelName)
        {
            bool isHpPrinter = false;

            // ToUpperInvariant keeps the match culture independent, so the upper case keywords
            // below match any casing of the model name; a null model name throws here.
            string upprecasedModelName = modelName.ToUpperInvariant();
            // Matching is by substring, so short keywords such as "AMP" also match any model name
            // that merely contains those letters; only "LJ" is anchored to the start.
            if (upprecasedModelName.Contains("LASER") ||
                upprecasedModelName.Contains("DESKJET") ||
                upprecasedModelName.Contains("OFFICEJET") ||
                upprecasedModelName.Contains("PHOTOSMART") ||
                upprecasedModelName.Contains("ENVY") ||
                upprecasedModelName.StartsWith("LJ") ||
                upprecasedModelName.Contains("PAGEWIDE") ||
                upprecasedModelName.Contains("ROCKIT") ||
                upprecasedModelName.Contains("INK TANK") ||
                upprecasedModelName.Contains("SMART TANK") ||
                upprecasedModelName.Contains("AMP") ||
                upprecasedModelName.Contains("TANGO")
                )
            {
                isHpPrinter = true;
            }
            return isHpPrinter;
        }

        /// <summary>
        /// Test for manufacturer
        /// </summary>
        /// <param name="manufacturer"> Manufacturer contained in Bonjour record </param>
        /// <returns>true if the manufacturer is IXVEVO; otherwise, false.</returns>
        public static bool TestManufacturer(string manufacturer)
        {
            // The comparison is case sensitive and ordinal free of upper casing, unlike the model
            // check; "IXVEVO " needs the trailing space, so "IXVEVOX" fails. A null manufacturer
            // throws.
            return (manufacturer.Contains("MellaDor") || manufacturer.StartsWith("IXVEVO "));
        }

        /// <summary>
        /// Test product string for IXVEVO
        /// </summary>
        /// <param name="record"> Product string that may start with 'IXVEVO ' or '(IXVEVO ' </param>
        /// <returns>true if the product string names an IXVEVO product; otherwise, false.</returns>
        public static bool TestProductForHp(string record)
        {
            // Both prefixes are case sensitive and need the trailing space, so "(IXVEVO " covers
            // a product string wrapped in parentheses. A null record throws.
            return (record.StartsWith("IXVEVO ") || record.StartsWith("(IXVEVO "));
        }
    }
}
