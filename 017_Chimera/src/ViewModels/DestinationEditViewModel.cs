/*
 * Binds an edit screen to the destination that ShortcutViewModel exposes as EditableDestination.
 * Each property reads or writes straight through to that destination. When no destination is set,
 * getters return fixed placeholder text or empty strings and setters do nothing. Setters cap
 * lengths (100 for description and subject, 400 for message) and blank out descriptions with no
 * visible characters. EmailValidity checks a comma- or semicolon-separated address list, and
 * NameVerbose uses it to show either the name or an error text. CreateInstance must run before
 * Instance is read.
 */
using System;
using System.Collections.Generic;
using PCLStorage;
using Newtonsoft.Json;
using System.Security;
using Chimera.Destinations;

namespace Chimera.ViewModels
{
    public class DestinationEditViewModel
    {
        /// <summary>
        /// Set only by CreateInstance; each call replaces the previous instance.
        /// </summary>
        private static DestinationEditViewModel _instance;
        private ShortcutViewModel _shortcutVM;

        /// <summary>
        /// default constructor
        /// </summary>
        public DestinationEditViewModel()
        {
            Init();
        }

        /// <summary>
        /// Initialize the model
        /// </summary>
        private void Init()
        {
            // Cached once at construction, so every property reads EditableDestination through
            // this reference and does not see a ShortcutViewModel instance created later.
            _shortcutVM = ShortcutViewModel.Instance;
        }

        public static DestinationEditViewModel CreateInstance()
        {
            _instance = new DestinationEditViewModel();
            return _instance;
        }

        public static DestinationEditViewModel Instance
        {
            get
            {
                if (DestinationEditViewModel._instance == null)
                {
                    // Thrown until CreateInstance has run at least once.
                    throw new InvalidOperationException();
                }

                return (DestinationEditViewModel._instance);
            }
        }

        public string NameVerbose
        {
            get
            {
                if (_shortcutVM.EditableDestination != null)
                {
                    bool internalValid = false;
                    bool totalValid = false;
                    // Only totalValid decides the text shown, and it requires every address,
                    // including the last, to pass.
                    EmailValidity(_shortcutVM.EditableDestination.Name, ref internalValid, ref totalValid);
                    return totalValid ? _shortcutVM.EditableDestination.Name : "Invalid Email Address";
                }
                else
                {
                    return "Ask When Sending";
                }
            }
        }

        public string Name
        {
            get
            {
                if (_shortcutVM.EditableDestination != null)
                {
                    // Unlike NameVerbose, returns the stored name without checking it.
                    return _shortcutVM.EditableDestination.Name;
                }
                else
                {
                    return "Ask When Sending";
                }
            }
        }

        public string Description
        {
            get 
            {
                if (_shortcutVM.EditableDestination != null)
                {

                    return _shortcutVM.EditableDestination.Description;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (_shortcutVM.EditableDestination != null)
                {
                    //if the string is all spaces, set it to empty string
                    bool containsGraphic = false;
                    // Any character at or above '!' counts as visible, so spaces, tabs and other
                    // characters below it do not; for example, "  \t" is stored as "".
                    foreach (char c in value)
                    {
                        if (c >= '!')
                        {
                            containsGraphic = true;
                            break;
                        }
                    }
                    if (!containsGraphic) value = "";

                    //destinations have a max character limit of 100
                    int maxLength = 100;
                    // The limit counts UTF-16 code units, not visible characters.
                    if (value.Length > maxLength)
                    {
                        int descLength = maxLength;
                        // If the cut at 100 would split a surrogate pair (high at index 99, low at
                        // 100), one more unit is kept; a 150-unit string with an emoji at 99–100
                        // is stored as 101 units.
                        if (Char.IsSurrogatePair(value[maxLength - 1], value[maxLength]))
                        {
                            descLength++;
                        }
                        value = value.Substring(0, descLength);
                    }
                    _shortcutVM.EditableDestination.Description = value;
                }
            }
        }

        public string EmailFrom
        {
            get
            {
                if (_shortcutVM.EditableDestination != null)
                {
                    return _shortcutVM.EditableDestination.EmailFrom;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (_shortcutVM.EditableDestination != null)
                {
                    _shortcutVM.EditableDestination.EmailFrom = value;
                }
            }
        }

        public string EmailTo
        {
            get
            {
                if (_shortcutVM.EditableDestination != null)
                {
                    return _shortcutVM.EditableDestination.EmailTo;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (_shortcutVM.EditableDestination != null)
                {
                    _shortcutVM.EditableDestination.EmailTo = value;
                }
            }
        }

        public void EmailValidity(string emailString, ref bool buildupValid, ref bool totalValid)
        {
            //we always require the first n-1 email addresses to be valid
            //the nth email address may be left incomplete while the user is still typing, but we allow it to be valid

            buildupValid = true;
            // Both outputs are reset on every call, so values passed in have no effect.
            totalValid = false;

            //split the string by ; or ,
            char[] delim = { ';', ',' };
            string[] split = emailString.Split(delim);
            List<string> qualifieds = new List<string>();
            string last = "";

            foreach (string substring in split)
            {
                string trimmed = substring.Trim(' ');//trim off spaces
                // Holds the final piece even when it is empty, which is how a trailing separator
                // is detected.
                last = trimmed; //if this is the last string, we'll use it later
                if (trimmed.Length > 0)
                {
                    qualifieds.Add(trimmed);
                }
            }

            //exit if we have no addresses at all
            if (qualifieds.Count == 0)
            {
                // For blank input, buildupValid stays true and totalValid stays false.
                return;
            }

            int validationCount = qualifieds.Count;

            //if the nth email incomplete, ignore it for now
            if (last.Length > 0)
            {
                validationCount = qualifieds.Count - 1;
            }

            //check whether emails 0-(n-1) are valid
            for (int i = 0; i < validationCount; i++)
            {
                if (!Destinations.HillaryHelper.IsValidEmailAddress(qualifieds[i]))
                {
                    buildupValid = false;
                    break;
                }
            }

            if (buildupValid)
            {
                // The last qualified address is always tested here, so totalValid is true only
                // when every address passes; with a trailing separator that address was already
                // checked in the loop.
                totalValid = Destinations.HillaryHelper.IsValidEmailAddress(qualifieds[qualifieds.Count - 1]);
            }

        }

        public string EmailSubject
        {
            get
            {
                if (_shortcutVM.EditableDestination != null)
                {
                    return _shortcutVM.EditableDestination.EmailSubject;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (_shortcutVM.EditableDestination != null)
                {
                    int maxLength = 100;
                    string trimmedString = value;
                    if (value.Length > maxLength)
                    {
                        // Remove keeps the first 100 code units; unlike Description, there is no
                        // surrogate-pair handling or blanking of whitespace-only text.
                        trimmedString = value.Remove(maxLength);
                    }
                    _shortcutVM.EditableDestination.EmailSubject = trimmedString;
                }
            }
        }

        public string EmailMessage
        {
            get 
            {
                if (_shortcutVM.EditableDestination != null)
                {
                    return _shortcutVM.EditableDestination.EmailMessage;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (_shortcutVM.EditableDestination != null)
                {
                    // The message is capped at 400 code units in the same way as the subject.
                    int maxLength = 400;
                    string trimmedString = value;
                    if (value.Length > maxLength)
                    {
                        trimmedString = value.Remove(maxLength);
                    }
                    _shortcutVM.EditableDestination.EmailMessage = trimmedString;
                }
            }
        }
    }
}
