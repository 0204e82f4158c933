/*
 * Turns a result broadcast into a TenzingResult and passes it to the fragment that registered the
 * receiver. The action picks the result, which is remembered in a field. The fragment's Java class
 * name, together with the "resultfrom" extra, picks the handler. Two separate if-chains test the
 * class name, so a fragment can get a call from each chain when its name matches a test in both.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Chimera.Destinations.Tenzing;
using AlroTec.Android.Fragments;

namespace AlroTec.Android.Recievers
{
    public class TenzingResultBroadcastReciver : BroadcastReceiver

    {
        /// <summary>
        /// The fragment that registered the receiver; its runtime class decides which handler runs,
        /// and it is cast to that type.
        /// </summary>
        private Fragment _outerClass;

        /// <summary>
        /// This field is kept across broadcasts, so an action that is no TenzingResult name reuses
        /// the previous result, or the default value on the first broadcast.
        /// </summary>
        private TenzingResult _TenzingResult;

        public TenzingResultBroadcastReciver(Fragment outerClass)
        {
            this._outerClass = outerClass;
        }

        public override void OnReceive(Context context, Intent intent)
        {
            String action = intent.Action;

            String resulfrom = intent.GetStringExtra("resultfrom");
            // Each branch compares the action with a member name, with case. For example, the
            // action "Fail" stores TenzingResult.Fail.
            if (action.Equals(TenzingResult.LoginComplete.ToString()))
            {
                _TenzingResult = TenzingResult.LoginComplete;
            }
            else if (action.Equals(TenzingResult.LoginCancelled.ToString()))
            {
                _TenzingResult = TenzingResult.LoginCancelled;
            }
            else if (action.Equals(TenzingResult.LoginError.ToString()))
            {
                _TenzingResult = TenzingResult.LoginError;
            }
            else if (action.Equals(TenzingResult.Cancel.ToString()))
            {
                _TenzingResult = TenzingResult.Cancel;
            }
            else if (action.Equals(TenzingResult.Fail.ToString()))
            {
                _TenzingResult = TenzingResult.Fail;
            }
            else if (action.Equals(TenzingResult.Success.ToString()))
            {
                _TenzingResult = TenzingResult.Success;
            }
            else if (action.Equals(TenzingResult.WrongAccount.ToString()))
            {
                _TenzingResult = TenzingResult.WrongAccount;

            }
            else if (action.Equals(TenzingResult.Forbidden.ToString()))
            {
                _TenzingResult = TenzingResult.Forbidden;
            }
            else if (action.Equals(TenzingResult.Unauthorized.ToString()))
            {
                _TenzingResult = TenzingResult.Unauthorized;
            }
            else
            {
                // The other results the screens register for (NoInternet, Account_Active,
                // Page_Load_Error...) are sent under their own names too.
                TenzingResult namedResult;
                if (Enum.TryParse(action, out namedResult))
                    _TenzingResult = namedResult;
            }


            // Java's Class.Name returns the fully qualified class name, package included, so the
            // tests below use Contains rather than equality.
            string className = _outerClass.Class.Name;

            // Every branch from here on calls Contains on resulfrom, so these fragments need the
            // "resultfrom" extra; without it the call throws.
            if (className.Contains("WELVAVELCaptureAccountFragment"))
            {
                var fragment = (WELVAVELCaptureAccountFragment)_outerClass;
                // Only the "destauth" and "Addshortcut" tags lead to a call for this screen; any
                // other tag is ignored.
                if (resulfrom.Contains("destauth"))
                {
                    fragment.UpdateDestAuthFromDestSettingsLogin(_TenzingResult);
                }
                else if (resulfrom.Contains("Addshortcut"))
                {
                    fragment.UpdateDestAuthFromAddShortcutLogin(_TenzingResult);
                }
            }

            else if (className.Contains("HillaryLoginFragment"))
            {
                var fragment = (HillaryLoginFragment)_outerClass;

                // The first matching substring wins, in this order; a tag holding none of them
                // falls through to the plain login update.
                if (resulfrom.Contains("forgotPassword"))
                {
                    fragment.UpdateForgorPasswordResult(_TenzingResult);
                }
                else if (resulfrom.Contains("destauth"))
                {
                    fragment.UpdateDestAuthFromDestSettings_Login(_TenzingResult);
                }
                else if (resulfrom.Contains("Addshortcut"))
                {
                    fragment.UpdateDestAuthFromAddShortcut_Login(_TenzingResult);
                }
                else
                {
                    fragment.UpdateLoginResultFromBroadcast(_TenzingResult);
                }

            }

            else if (className.Contains("DestinationListFragment"))
            {
                var fragment = (DestinationListFragment)_outerClass;
                // Any tag without "loadTenzingDest" is taken as a destination authorization
                // result.
                if (resulfrom.Contains("loadTenzingDest"))
                {
                    fragment.UpdateChimeraDestination(_TenzingResult);
                }
                else
                {
                    fragment.UpdateDestinationListDestAuthResult(_TenzingResult);
                }
            }

            // This chain starts afresh rather than continuing the one above, so it is tested for
            // every fragment, after any call made there.
            if (className.Contains("ShortcutTemplateFragment"))
            {

                var fragment = (ShortcutTemplateFragment)_outerClass;
                // Only a tag containing "loadTenzingDest" leads to a call here.
                if (resulfrom.Contains("loadTenzingDest"))
                {
                    fragment.UpdateChimeraDestinationShortcutTemplate(_TenzingResult);

                }
            }

            else if (className.Contains("SummaryFragment"))
            {
                var fragment = (SummaryFragment)_outerClass;
                // Only a tag containing "destauth" leads to a call, and that call goes to the
                // add-shortcut update.
                if (resulfrom.Contains("destauth"))
                {
                    fragment.UpdateFromAddShortCut(_TenzingResult);
                }
            }
        }
    }
}
