// Stand-in for the Fabric SDK's Java side (io.fabric.sdk.android) as its services binding (001) calls it:
// nothing is sent anywhere and nothing a caller can see happens; there is no advertising id, no cached
// or downloaded settings.
using Android.Content;
using Android.Runtime;

namespace CaptureSdk.Fabric
{
    [JavaStandIn ("io/fabric/sdk/android/Kit")]
    public abstract class Kit
    {
    }

    [JavaStandIn ("io/fabric/sdk/android/services/common/AbstractSpiCall")]
    public abstract class AbstractSpiCall
    {
        protected AbstractSpiCall(object kit, string protocolAndHostOverride, string url, object requestFactory)
        {
        }
    }

    [JavaStandIn ("io/fabric/sdk/android/services/common/AdvertisingInfoProvider")]
    public class AdvertisingInfoProvider
    {
        public AdvertisingInfoProvider(Context context)
        {
        }

        public object getAdvertisingInfo() => null;
        public object getInfoFromPreferences() => null;
        public object getReflectionStrategy() => null;
        public object getServiceStrategy() => null;
    }

    [JavaStandIn ("io/fabric/sdk/android/services/concurrency/PriorityTask")]
    public class PriorityTask
    {
    }

    [JavaStandIn ("io/fabric/sdk/android/services/concurrency/PriorityRunnable")]
    public abstract class PriorityRunnable : PriorityTask
    {
        public abstract void run();
    }

    [JavaStandIn ("io/fabric/sdk/android/services/concurrency/PriorityCallable")]
    public abstract class PriorityCallable : PriorityTask
    {
        public abstract object call();
    }

    [JavaStandIn ("io/fabric/sdk/android/services/settings/DefaultCachedSettingsIo")]
    public class DefaultCachedSettingsIo
    {
        public DefaultCachedSettingsIo(object kit)
        {
        }

        /// <summary>
        /// Always null in this stub; the Fabric class reads the settings JSON cached in a file.
        /// </summary>
        public object readCachedSettings() => null;

        public void writeCachedSettings(long expiresAtMillis, object settingsJson)
        {
        }
    }

    [JavaStandIn ("io/fabric/sdk/android/services/settings/DefaultSettingsController")]
    public class DefaultSettingsController
    {
        public DefaultSettingsController(object kit, object settingsRequest, object currentTimeProvider, object settingsJsonTransform, object cachedSettingsIo, object settingsSpiCall)
        {
        }

        public object loadSettingsData() => null;
        public object loadSettingsData(object cacheBehavior) => null;
    }

    [JavaStandIn ("io/fabric/sdk/android/services/settings/DefaultSettingsJsonTransform")]
    public class DefaultSettingsJsonTransform
    {
        public object buildFromJson(object currentTimeProvider, object json) => null;
        public object toJson(object settingsData) => null;
    }

    [JavaStandIn ("io/fabric/sdk/android/services/settings/DefaultSettingsSpiCall")]
    public class DefaultSettingsSpiCall : AbstractSpiCall
    {
        public DefaultSettingsSpiCall(object kit, string protocolAndHostOverride, string url, object requestFactory)
            : base (kit, protocolAndHostOverride, url, requestFactory)
        {
        }

        /// <summary>
        /// Returns null and sends nothing in this stub; the Fabric call requests the settings JSON
        /// over HTTP.
        /// </summary>
        public object invoke(object requestData) => null;
    }
}
