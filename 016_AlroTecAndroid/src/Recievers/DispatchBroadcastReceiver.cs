/*
 * Turns broadcasts whose action is a DispatchEvent name into calls on a DispatcherCallback.
 * OnReceive first compares the action with eight member names, one at a time, and then lets
 * Enum.TryParse resolve any other name. Each matching broadcast leads to one OnBroadcastReceived
 * call on the callback given to the constructor.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using AlroTec.Android.interfaces;

namespace AlroTec.Android.Recievers
{
    /// <summary>
    /// The attribute makes Xamarin list the class as a receiver in the generated manifest, and
    /// Android creates such a receiver through the parameterless constructor.
    /// </summary>
    [BroadcastReceiver]
    class DispatchBroadcastReceiver : BroadcastReceiver
    {
        private DispatcherCallback callback;
        
        /// <summary>
        /// Leaves callback unset. OnReceive calls the callback for every matched action, so matched
        /// broadcasts need an instance built with the constructor below.
        /// </summary>
        public DispatchBroadcastReceiver() { }

        public DispatchBroadcastReceiver(DispatcherCallback callback)
        {
            this.callback = callback;
        }

        /// <summary>
        /// Maps the action string, which must equal a DispatchEvent name, to that event. Actions
        /// that are no DispatchEvent name are dropped. A null action throws.
        /// </summary>
        public override void OnReceive(Context context, Intent intent)
        {
            var action = intent.Action;
            // An enum's ToString() gives the member name, so the action must match it exactly and
            // with the same case. For example, "AuthorizationRequired" calls back with
            // AuthorizationRequired, while "authorizationrequired" also fails the TryParse below
            // and is dropped.
            if (action.Equals(Chimera.ViewModels.DispatchEvent.DetailViewDestinationSelectedEvent.ToString()))
            {
                this.callback.OnBroadcastReceived(Chimera.ViewModels.DispatchEvent.DetailViewDestinationSelectedEvent);
            }
            else if (action.Equals(Chimera.ViewModels.DispatchEvent.DetailViewDestinationLaunchedEvent.ToString()))
            {
                this.callback.OnBroadcastReceived(Chimera.ViewModels.DispatchEvent.DetailViewDestinationLaunchedEvent);
            }
            else if (action.Equals(Chimera.ViewModels.DispatchEvent.LaunchedShortcutSetupFromHomePageEvent.ToString()))
            {
                this.callback.OnBroadcastReceived(Chimera.ViewModels.DispatchEvent.LaunchedShortcutSetupFromHomePageEvent);
            }
            else if (action.Equals(Chimera.ViewModels.DispatchEvent.AddShortcutFrdHomePageLoginResult.ToString()))
            {
                this.callback.OnBroadcastReceived(Chimera.ViewModels.DispatchEvent.AddShortcutFrdHomePageLoginResult);
            }
            else if (action.Equals(Chimera.ViewModels.DispatchEvent.AuthorizationRequired.ToString()))
            {
                this.callback.OnBroadcastReceived(Chimera.ViewModels.DispatchEvent.AuthorizationRequired);
            }
            else if (action.Equals(Chimera.ViewModels.DispatchEvent.LaunchedShortcutSetup.ToString()))
            {
                this.callback.OnBroadcastReceived(Chimera.ViewModels.DispatchEvent.LaunchedShortcutSetup);
            }
            else if (action.Equals(Chimera.ViewModels.DispatchEvent.AddShortcutTaskAbout2Return.ToString()))
            {
                this.callback.OnBroadcastReceived(Chimera.ViewModels.DispatchEvent.AddShortcutTaskAbout2Return);
            }
            else if (action.Equals(Chimera.ViewModels.DispatchEvent.AddShortcutTaskStacked.ToString()))
            {
                this.callback.OnBroadcastReceived(Chimera.ViewModels.DispatchEvent.AddShortcutTaskStacked);
            }
            else if (Enum.TryParse(action, out Chimera.ViewModels.DispatchEvent dispatchEvent))
            {
                // The dispatch results the home screen registers for (Success, JobError...).
                this.callback.OnBroadcastReceived(dispatchEvent);
            }
        }
    }
}
