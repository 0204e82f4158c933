// Stand-in for the capture SDK's Java library (com.hp.mobile.capture.sdk), pagelift (com.hp.pagelift.lib)
// and the Fabric SDK's services (io.fabric.sdk.android): the Java classes their bindings call, each a
// [JavaStandIn] under its Java name. The JNI stand-in in Mono.Android registers this assembly, marked
// [JavaLibrary], when a Java class is first looked up: it lies beside the app because the bindings 004
// and 001 reference it, as a binding brings its jar.
using Android.Runtime;

[assembly: JavaLibrary]

namespace CaptureSdk
{
    [JavaStandIn ("com/hp/mobile/capture/sdk/BuildConfig")]
    public sealed class BuildConfig
    {
    }
}
