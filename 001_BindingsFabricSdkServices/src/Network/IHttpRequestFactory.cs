using System;
using Android.Runtime;
using Java.Interop;

namespace Bindings.FabricSdk.Services.Network
{
    // Metadata.xml XPath interface reference: path="/api/package[@name='io.fabric.sdk.android.services.network']/interface[@name='HttpRequestFactory']"
    [global::Android.Runtime.Register ("io/fabric/sdk/android/services/network/HttpRequestFactory")]
    public interface IHttpRequestFactory : IJavaObject
    {
    }
}
