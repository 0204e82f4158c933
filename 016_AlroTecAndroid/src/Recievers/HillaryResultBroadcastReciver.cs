/*
 * Routes one account result broadcast to the fragment given at construction. The login screen
 * parses the action itself and returns after a single call, so the HillaryResult parse below
 * serves only the other three screens. An action that fails its parse, or a fragment of any other
 * type, produces no call.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Chimera.Destinations;
using Chimera.Destinations.Tenzing;
using Chimera.ViewModels;
using AlroTec.Android.Fragments;

namespace AlroTec.Android.Recievers
{
    /// <summary>
    /// Hands an account result, sent under its result name, to the Hillary screen that registered
    /// this receiver: the login screen reads it as a TenzingResult and picks its handler by the
    /// "resultfrom" extra, the create-account, reset-password and signed-in (delete account)
    /// screens read a HillaryResult.
    /// </summary>
    public class HillaryResultBroadcastReciver : BroadcastReceiver

    {
        private Fragment _outerClass;

        public HillaryResultBroadcastReciver(Fragment outerClass)
        {
            this._outerClass = outerClass;
        }

        public override void OnReceive(Context context, Intent intent)
        {
            String action = intent.Action;
            // This tag says which login flow sent the result; it is null when the sender adds no
            // such extra.
            String resulfrom = intent.GetStringExtra("resultfrom");

            if (_outerClass is HillaryLoginFragment loginFragment)
            {
                TenzingResult result;
                if (!Enum.TryParse(action, out result))
                    return;
                // A missing tag means a plain login result. This test must stay ahead of the
                // Contains calls, which would throw on null.
                if (resulfrom == null)
                {
                    loginFragment.UpdateLoginResultFromBroadcast(result);
                }
                else if (resulfrom.Contains("forgotPassword"))
                {
                    // Tags are matched by substring and tested in this order, so a tag holding
                    // both "forgotPassword" and "destauth" goes to the forgot-password handler.
                    loginFragment.UpdateForgorPasswordResult(result);
                }
                else if (resulfrom.Contains("destauth"))
                {
                    loginFragment.UpdateDestAuthFromDestSettings_Login(result);
                }
                else if (resulfrom.Contains("Addshortcut"))
                {
                    loginFragment.UpdateDestAuthFromAddShortcut_Login(result);
                }
                else
                {
                    // Any other non-null tag is treated as a plain login result.
                    loginFragment.UpdateLoginResultFromBroadcast(result);
                }
                // Returning here keeps a login broadcast from being parsed a second time as a
                // HillaryResult.
                return;
            }

            HillaryResult hillaryResult;
            // Enum.TryParse matches the member name with case; a failed parse drops the broadcast.
            if (!Enum.TryParse(action, out hillaryResult))
                return;
            if (_outerClass is HillaryCreateAccountFragment createAccountFragment)
            {
                createAccountFragment.UpdateResult(hillaryResult);
            }
            else if (_outerClass is HillaryResetPasswordFragment resetPasswordFragment)
            {
                resetPasswordFragment.UpdateResult(hillaryResult);
            }
            else if (_outerClass is WELVAVELLoggedInFragment loggedInFragment)
            {
                loggedInFragment.UpdateDeleteAccount(hillaryResult);
            }
        }
    }
}
