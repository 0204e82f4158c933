// Stand-in for the Android platform: org.json.JSONObject, only as the Java object type the Fabric
// binding (001) passes and returns. (Kept here with the JNI layer; it belongs in an Org/Json.cs.)
using Android.Runtime;

namespace Org.Json
{
    [Register ("org/json/JSONObject", DoNotGenerateAcw=true)]
    public class JSONObject : Java.Lang.Object
    {
        public JSONObject()
        {
        }

        protected JSONObject(System.IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }
    }
}
