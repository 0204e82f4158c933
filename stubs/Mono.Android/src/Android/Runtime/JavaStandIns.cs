// Stand-in for the Android platform: the Java side of JNI. There is no JVM here; a Java class is a managed
// stand-in registered under its Java name ([JavaStandIn] on a type of an assembly marked [JavaLibrary],
// like the jar a binding ships). A call through JNIEnv is dispatched by class, method name and JNI
// signature to the stand-in's method of the same name. A Java object whose class a managed type
// implements (a listener, a binding's Implementor, a managed subclass) is called back through the
// binding's own handler (the connector of its [Register]), so the managed method runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using System.Runtime.ExceptionServices;

namespace Android.Runtime
{
    /// <summary>Marks a managed type as the stand-in of the Java class or interface with this JNI name.</summary>
    [AttributeUsage (AttributeTargets.Class | AttributeTargets.Interface, Inherited = false)]
    public sealed class JavaStandInAttribute : Attribute
    {
        public JavaStandInAttribute(string jniName)
        {
            JniName = jniName;
        }

        public string JniName { get; }
    }

    /// <summary>Marks an assembly that holds Java stand-ins; such an assembly beside the app is loaded when a class is first looked for.</summary>
    [AttributeUsage (AttributeTargets.Assembly)]
    public sealed class JavaLibraryAttribute : Attribute
    {
    }

    /// <summary>A Java class (what a jclass handle names).</summary>
    sealed class JniClass
    {
        public string Name;
        public Type StandIn;
        public override string ToString() => Name.Replace ('/', '.');
    }

    /// <summary>A Java method or constructor (what a jmethodID names).</summary>
    sealed class JniMethod
    {
        public JniClass Class;
        public string Name;
        public string Signature;
        public bool IsStatic;
        public string[] Parameters;
        public string Return;
    }

    /// <summary>The Java object of a managed class Java does not have (an Implementor, a listener, a managed subclass):
    /// its calls go to the managed peer; what the peer does not override goes to Base, the Java superclass's object.</summary>
    sealed class AcwObject
    {
        public JniClass Class;
        public object Base;
        public IJavaObject Peer;
        public override string ToString() => Peer?.ToString () ?? Class.ToString ();
    }

    public static class JavaStandIns
    {
        static readonly object gate = new object ();
        static readonly Dictionary<string, Type> standIns = new Dictionary<string, Type> ();
        static readonly Dictionary<Type, string> namesOfStandIns = new Dictionary<Type, string> ();
        static readonly HashSet<Assembly> libraries = new HashSet<Assembly> ();
        static readonly Dictionary<string, JniClass> classes = new Dictionary<string, JniClass> ();
        static readonly Dictionary<string, JniMethod> methods = new Dictionary<string, JniMethod> ();
        static readonly Dictionary<string, List<Type>> bound = new Dictionary<string, List<Type>> ();
        static readonly HashSet<Assembly> scanned = new HashSet<Assembly> ();
        static readonly Dictionary<(Type, string), Func<object, object[], object>> managedCalls = new Dictionary<(Type, string), Func<object, object[], object>> ();
        static bool folderSearched;

        /// <summary>Registers every [JavaStandIn] type of the assembly under its Java name.</summary>
        public static void Register(Assembly assembly)
        {
            lock (gate) {
                if (!libraries.Add (assembly))
                    return;
                foreach (var type in assembly.GetTypes ()) {
                    var attr = type.GetCustomAttribute<JavaStandInAttribute> ();
                    if (attr != null)
                        RegisterLocked (attr.JniName, type);
                }
            }
        }

        public static void Register(string jniName, Type standIn)
        {
            lock (gate)
                RegisterLocked (jniName, standIn);
        }

        static void RegisterLocked(string jniName, Type standIn)
        {
            standIns [jniName] = standIn;
            namesOfStandIns [standIn] = jniName;
            if (classes.TryGetValue (jniName, out var cls))
                cls.StandIn = standIn;
        }

        /// <summary>Calls a Java method on a Java object as Java code would (virtually): what the stand-ins use to call listeners.</summary>
        public static object Call(object target, string name, string signature, params object[] args)
        {
            var method = GetMethod (ClassOf (target), name, signature, false);
            return Invoke (target, method, args ?? new object [0], false);
        }

        // ---- classes and methods

        internal static JniClass FindClass(string name)
        {
            name = name.Replace ('.', '/');
            lock (gate) {
                if (classes.TryGetValue (name, out var cls))
                    return cls;
            }
            if (!HasStandIn (name))
                LoadLibraries ();
            lock (gate) {
                if (!classes.TryGetValue (name, out var cls)) {
                    standIns.TryGetValue (name, out var type);
                    cls = new JniClass { Name = name, StandIn = type };
                    classes [name] = cls;
                }
                return cls;
            }
        }

        static bool HasStandIn(string name)
        {
            lock (gate)
                return standIns.ContainsKey (name);
        }

        static void LoadLibraries()
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies ()) {
                if (!assembly.IsDynamic && assembly.GetCustomAttribute<JavaLibraryAttribute> () != null)
                    Register (assembly);
            }
            lock (gate) {
                if (folderSearched)
                    return;
                folderSearched = true;
            }
            foreach (var path in Directory.GetFiles (AppContext.BaseDirectory, "*.dll")) {
                if (!IsJavaLibrary (path))
                    continue;
                Assembly library;
                try {
                    library = Assembly.Load (AssemblyName.GetAssemblyName (path));
                } catch (FileNotFoundException) {
                    library = Assembly.LoadFrom (path);
                }
                Register (library);
            }
        }

        static bool IsJavaLibrary(string path)
        {
            try {
                using var stream = File.OpenRead (path);
                using var pe = new PEReader (stream);
                if (!pe.HasMetadata)
                    return false;
                var md = pe.GetMetadataReader ();
                if (!md.IsAssembly)
                    return false;
                foreach (var handle in md.GetAssemblyDefinition ().GetCustomAttributes ()) {
                    var ctor = md.GetCustomAttribute (handle).Constructor;
                    if (ctor.Kind != HandleKind.MemberReference)
                        continue;
                    var parent = md.GetMemberReference ((MemberReferenceHandle) ctor).Parent;
                    if (parent.Kind == HandleKind.TypeReference && md.GetString (md.GetTypeReference ((TypeReferenceHandle) parent).Name) == nameof (JavaLibraryAttribute))
                        return true;
                }
            } catch (BadImageFormatException) {
            } catch (IOException) {
            }
            return false;
        }

        internal static JniMethod GetMethod(JniClass cls, string name, string signature, bool isStatic)
        {
            var key = cls.Name + "." + name + signature + (isStatic ? "/static" : "");
            lock (gate) {
                if (!methods.TryGetValue (key, out var method)) {
                    var (parameters, ret) = ParseSignature (signature);
                    method = new JniMethod { Class = cls, Name = name, Signature = signature, IsStatic = isStatic, Parameters = parameters, Return = ret };
                    methods [key] = method;
                }
                return method;
            }
        }

        internal static (string[], string) ParseSignature(string signature)
        {
            var parameters = new List<string> ();
            int i = 1;
            while (signature [i] != ')') {
                int start = i;
                while (signature [i] == '[')
                    i++;
                if (signature [i] == 'L')
                    i = signature.IndexOf (';', i);
                i++;
                parameters.Add (signature.Substring (start, i - start));
            }
            return (parameters.ToArray (), signature.Substring (i + 1));
        }

        // ---- Java objects and their classes

        /// <summary>The Java class names of the object, most derived first.</summary>
        static IEnumerable<string> JavaNames(object value)
        {
            if (value is AcwObject acw) {
                yield return acw.Class.Name;
                var rest = acw.Base != null ? JavaNames (acw.Base) : acw.Peer != null ? BoundNames (acw.Peer.GetType ()) : Enumerable.Empty<string> ();
                foreach (var name in rest)
                    yield return name;
                yield break;
            }
            if (value is string) {
                yield return "java/lang/String";
                yield break;
            }
            foreach (var name in BoundNames (value.GetType ()))
                yield return name;
        }

        static IEnumerable<string> BoundNames(Type type)
        {
            for (var t = type; t != null; t = t.BaseType) {
                var name = NameOfType (t);
                if (name != null)
                    yield return name;
            }
            foreach (var i in type.GetInterfaces ()) {
                var name = NameOfType (i);
                if (name != null)
                    yield return name;
            }
            yield return "java/lang/Object";
        }

        static string NameOfType(Type type)
        {
            lock (gate) {
                if (namesOfStandIns.TryGetValue (type, out var name))
                    return name;
            }
            var register = type.GetCustomAttribute<RegisterAttribute> (false);
            if (register != null)
                return register.Name;
            if (typeof (IJavaObject).IsAssignableFrom (type) && type.Namespace != null && !type.IsNested && type.Assembly == typeof (JavaStandIns).Assembly)
                return type.Namespace.ToLowerInvariant ().Replace ('.', '/') + "/" + type.Name;
            return null;
        }

        internal static JniClass ClassOf(object value)
        {
            if (value is AcwObject acw)
                return acw.Class;
            return FindClass (JavaNames (value).First ());
        }

        internal static bool IsInstanceOf(object value, JniClass cls)
        {
            // A null object is never an instance here, while JNI's IsInstanceOf returns true for
            // null, since null can be cast to any class.
            if (value == null)
                return false;
            if (cls.StandIn != null && cls.StandIn.IsInstanceOfType (value is AcwObject a && a.Base != null ? a.Base : value))
                return true;
            if (JavaNames (value).Contains (cls.Name))
                return true;
            return value is AcwObject acw && acw.Peer != null && BoundNames (acw.Peer.GetType ()).Contains (cls.Name);
        }

        // ---- creating Java objects

        internal static object NewObject(JniClass cls, string signature, object[] args)
        {
            if (cls.StandIn == null)
                return NewAcw (cls, ManagedType (cls.Name), signature, args);
            var (parameters, _) = ParseSignature (signature);
            var ctors = cls.StandIn.GetConstructors ().Where (c => Fits (parameters, c.GetParameters ())).ToArray ();
            var ctor = (ConstructorInfo) Choose (ctors, parameters, args)
                ?? throw new Java.Lang.Error ("NoSuchMethodError: " + cls + ".<init>" + signature);
            try {
                return ctor.Invoke (Convert (args, ctor.GetParameters ()));
            } catch (TargetInvocationException e) {
                throw JavaException (e.InnerException);
            }
        }

        /// <summary>The Java object of a managed type: a managed subclass of a bound class, or an Implementor.</summary>
        internal static object NewAcw(Type managedType, string signature, object[] args)
        {
            var name = managedType.GetCustomAttribute<RegisterAttribute> (false)?.Name ?? "acw/" + managedType.FullName.Replace ('.', '/');
            return NewAcw (FindClass (name), managedType, signature, args);
        }

        static object NewAcw(JniClass cls, Type managedType, string signature, object[] args)
        {
            object baseObject = null;
            for (var t = managedType?.BaseType; t != null && baseObject == null; t = t.BaseType) {
                var name = t.GetCustomAttribute<RegisterAttribute> (false)?.Name;
                if (name == null || name == "java/lang/Object")
                    continue;
                var baseClass = FindClass (name);
                if (baseClass.StandIn != null && !baseClass.StandIn.IsAbstract && !baseClass.StandIn.IsInterface)
                    baseObject = NewObject (baseClass, signature, args);
            }
            return new AcwObject { Class = cls, Base = baseObject };
        }

        static Type ManagedType(string name)
        {
            return BoundTypes (name).FirstOrDefault (t => !t.IsInterface);
        }

        // ---- calls

        internal static object Invoke(object target, JniMethod method, object[] args, bool nonvirtual)
        {
            // The errors raised here are plain Java.Lang.RuntimeException or Java.Lang.Error with
            // the Java class name at the start of the message, not Java's NullPointerException,
            // AbstractMethodError, NoSuchMethodError or NoClassDefFoundError, so code that catches
            // one of those classes does not see them.
            if (target == null)
                throw new Java.Lang.RuntimeException ("NullPointerException: " + method.Class + "." + method.Name + " on a null object");
            if (target is AcwObject acw) {
                if (!nonvirtual && acw.Peer != null && TryInvokeManaged (acw.Peer, method, args, acw.Base != null, out var result))
                    return result;
                if (acw.Base != null)
                    return InvokeStandIn (acw.Base, acw.Base.GetType (), method, args);
                throw new Java.Lang.Error ("AbstractMethodError: " + acw.Class + "." + method.Name + method.Signature);
            }
            if (IsStandIn (target.GetType ()))
                return InvokeStandIn (target, target.GetType (), method, args);
            if (target is IJavaObject peer && TryInvokeManaged (peer, method, args, false, out var value))
                return value;
            return InvokeStandIn (target, target.GetType (), method, args);
        }

        internal static object InvokeStatic(JniClass cls, JniMethod method, object[] args)
        {
            if (cls.StandIn == null)
                throw new Java.Lang.Error ("NoClassDefFoundError: " + cls);
            return InvokeStandIn (null, cls.StandIn, method, args);
        }

        static bool IsStandIn(Type type)
        {
            lock (gate) {
                for (var t = type; t != null; t = t.BaseType)
                    if (namesOfStandIns.ContainsKey (t))
                        return true;
            }
            return false;
        }

        static object InvokeStandIn(object target, Type type, JniMethod method, object[] args)
        {
            var flags = BindingFlags.Public | BindingFlags.FlattenHierarchy | (target == null ? BindingFlags.Static : BindingFlags.Instance);
            var candidates = type.GetMethods (flags).Where (m => m.Name == method.Name && Fits (method.Parameters, m.GetParameters ())).ToArray ();
            var chosen = (MethodInfo) Choose (candidates, method.Parameters, args)
                ?? throw new Java.Lang.Error ("NoSuchMethodError: " + type.Name + "." + method.Name + method.Signature);
            try {
                return chosen.Invoke (target, Convert (args, chosen.GetParameters ()));
            } catch (TargetInvocationException e) {
                throw JavaException (e.InnerException);
            }
        }

        static System.Exception JavaException(System.Exception e)
        {
            if (e is Java.Lang.Throwable)
                ExceptionDispatchInfo.Capture (e).Throw ();
            return new Java.Lang.RuntimeException (e.GetType ().Name + ": " + e.Message);
        }

        /// <summary>
        /// Overloads are matched by shape only: any object descriptor fits any reference-type
        /// parameter whatever its class, and B fits byte as well as sbyte, whereas Java picks the
        /// method whose signature is exactly the one given; Choose then breaks ties by the
        /// arguments' types and by how many parameter classes match their descriptors.
        /// </summary>
        static bool Fits(string[] descriptors, ParameterInfo[] parameters)
        {
            if (descriptors.Length != parameters.Length)
                return false;
            for (int i = 0; i < descriptors.Length; i++) {
                var p = parameters [i].ParameterType;
                bool fits = descriptors [i] [0] switch {
                    'Z' => p == typeof (bool),
                    'B' => p == typeof (sbyte) || p == typeof (byte),
                    'C' => p == typeof (char),
                    'S' => p == typeof (short),
                    'I' => p == typeof (int),
                    'J' => p == typeof (long),
                    'F' => p == typeof (float),
                    'D' => p == typeof (double),
                    '[' => p.IsArray || p == typeof (object),
                    _ => !p.IsValueType,
                };
                if (!fits)
                    return false;
            }
            return true;
        }

        /// <summary>Picks among overloads of the same JNI shape by the arguments' types, then by the Java names of the parameter types.</summary>
        static MethodBase Choose(MethodBase[] candidates, string[] descriptors, object[] args)
        {
            if (candidates.Length <= 1)
                return candidates.FirstOrDefault ();
            var fitting = candidates.Where (c => c.GetParameters ().Select ((p, i) => Accepts (p.ParameterType, args [i])).All (ok => ok)).ToArray ();
            if (fitting.Length == 1)
                return fitting [0];
            if (fitting.Length == 0)
                fitting = candidates;
            return fitting.OrderByDescending (c => c.GetParameters ().Select ((p, i) => descriptors [i] == "L" + NameOfType (p.ParameterType) + ";" ? 1 : 0).Sum ()).First ();
        }

        static bool Accepts(Type type, object value)
        {
            if (value == null)
                return !type.IsValueType;
            if (type == typeof (string))
                return value is string || value is Java.Lang.String;
            return type.IsInstanceOfType (value) || type.IsValueType;
        }

        static object[] Convert(object[] args, ParameterInfo[] parameters)
        {
            var converted = new object [args.Length];
            for (int i = 0; i < args.Length; i++) {
                var type = parameters [i].ParameterType;
                var value = args [i];
                if (value is AcwObject acw && !type.IsInstanceOfType (value) && acw.Peer != null && type.IsInstanceOfType (acw.Peer))
                    value = acw.Peer;
                if (type == typeof (string) && value is Java.Lang.String s)
                    value = s.ToString ();
                else if (type.IsValueType && value != null && value.GetType () != type)
                    value = System.Convert.ChangeType (value, type);
                converted [i] = value;
            }
            return converted;
        }

        /// <summary>Calls the managed method a peer has for the Java method, through the binding's handler when it names one.</summary>
        static bool TryInvokeManaged(IJavaObject peer, JniMethod method, object[] args, bool onlyOverrides, out object result)
        {
            var key = (peer.GetType (), method.Name + method.Signature + (onlyOverrides ? "/override" : ""));
            Func<object, object[], object> call;
            lock (gate)
                managedCalls.TryGetValue (key, out call);
            if (call == null) {
                call = BindManaged (peer.GetType (), method, onlyOverrides);
                lock (gate)
                    managedCalls [key] = call;
            }
            if (call == NoCall) {
                result = null;
                return false;
            }
            result = call (peer, args);
            return true;
        }

        static readonly Func<object, object[], object> NoCall = (p, a) => null;

        static Func<object, object[], object> BindManaged(Type peerType, JniMethod method, bool onlyOverrides)
        {
            var all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            var types = new List<Type> ();
            for (var t = peerType; t != null; t = t.BaseType)
                types.Add (t);
            types.AddRange (peerType.GetInterfaces ());
            foreach (var type in types) {
                foreach (var m in type.GetMethods (all)) {
                    var register = m.GetCustomAttribute<RegisterAttribute> (false);
                    if (register == null || register.Name != method.Name || register.Signature != method.Signature)
                        continue;
                    var target = ImplementationOf (peerType, m);
                    if (target == null)
                        continue;
                    if (onlyOverrides && target.DeclaringType == m.DeclaringType)
                        return NoCall;
                    var handler = Handler (m, register.Connector);
                    if (handler != null)
                        return (self, args) => CallHandler (handler, (IJavaObject) self, method, args);
                    return (self, args) => CallDirect (target, self, method, args);
                }
            }
            return NoCall;
        }

        static MethodInfo ImplementationOf(Type peerType, MethodInfo declared)
        {
            if (declared.IsStatic)
                return null;
            if (declared.DeclaringType.IsInterface) {
                if (!declared.DeclaringType.IsAssignableFrom (peerType))
                    return null;
                var map = peerType.GetInterfaceMap (declared.DeclaringType);
                return map.TargetMethods [Array.IndexOf (map.InterfaceMethods, declared)];
            }
            if (!declared.IsVirtual)
                return declared;
            var definition = declared.GetBaseDefinition ();
            var all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (var t = peerType; t != null; t = t.BaseType) {
                foreach (var m in t.GetMethods (all | BindingFlags.DeclaredOnly))
                    if (m.GetBaseDefinition () == definition)
                        return m;
            }
            return declared;
        }

        static Delegate Handler(MethodInfo declared, string connector)
        {
            if (string.IsNullOrEmpty (connector))
                return null;
            var parts = connector.Split (new [] { ':' }, 2);
            var owner = declared.DeclaringType;
            if (parts.Length == 2)
                owner = Type.GetType (parts [1].Replace ('/', '+'), false);
            var getter = owner?.GetMethod (parts [0], BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return getter?.Invoke (null, null) as Delegate;
        }

        /// <summary>Calls a binding's n_ handler as Java would: the JNI environment, the object's handle, then the arguments as handles or values.</summary>
        static object CallHandler(Delegate handler, IJavaObject self, JniMethod method, object[] args)
        {
            var locals = new List<IntPtr> ();
            var parameters = handler.Method.GetParameters ();
            var values = new object [method.Parameters.Length + 2];
            // The handler gets IntPtr.Zero as its environment, where Java passes the calling
            // thread's JNIEnv pointer.
            values [0] = IntPtr.Zero;
            values [1] = self.Handle;
            for (int i = 0; i < method.Parameters.Length; i++) {
                if (IsReference (method.Parameters [i])) {
                    var handle = JniHandles.NewRef (args [i]);
                    locals.Add (handle);
                    values [i + 2] = handle;
                } else {
                    values [i + 2] = System.Convert.ChangeType (args [i], parameters [i + 2].ParameterType);
                }
            }
            try {
                var result = handler.DynamicInvoke (values);
                if (IsReference (method.Return)) {
                    var handle = (IntPtr) result;
                    var value = JniHandles.Get (handle);
                    JniHandles.DeleteRef (handle);
                    return value;
                }
                return result;
            } catch (TargetInvocationException e) {
                ExceptionDispatchInfo.Capture (e.InnerException).Throw ();
                throw;
            } finally {
                foreach (var handle in locals)
                    JniHandles.DeleteRef (handle);
            }
        }

        static object CallDirect(MethodInfo target, object self, JniMethod method, object[] args)
        {
            var parameters = target.GetParameters ();
            var values = new object [args.Length];
            for (int i = 0; i < args.Length; i++) {
                var type = parameters [i].ParameterType;
                if (IsReference (method.Parameters [i]) && args [i] != null && !type.IsInstanceOfType (args [i])) {
                    var handle = JniHandles.NewRef (args [i]);
                    values [i] = GetObject (handle, JniHandleOwnership.TransferLocalRef, type);
                } else {
                    values [i] = args [i];
                }
            }
            try {
                var result = target.Invoke (self, values);
                if (result is IJavaObject peer && IsReference (method.Return))
                    return JniHandles.Get (peer.Handle);
                return result;
            } catch (TargetInvocationException e) {
                ExceptionDispatchInfo.Capture (e.InnerException).Throw ();
                throw;
            }
        }

        internal static bool IsReference(string descriptor)
        {
            return descriptor [0] == 'L' || descriptor [0] == '[';
        }

        // ---- managed peers

        /// <summary>The managed peer of the Java object the handle names, made from the bound type of its class when there is none.</summary>
        internal static object GetObject(IntPtr handle, JniHandleOwnership transfer, Type type)
        {
            if (handle == IntPtr.Zero)
                return null;
            var javaObject = JniHandles.Get (handle);
            object result = null;
            if (javaObject != null) {
                var peer = JniHandles.PeerOf (javaObject);
                if (peer != null && type.IsInstanceOfType (peer))
                    result = peer;
                else if (javaObject is AcwObject acw && acw.Peer != null && type.IsInstanceOfType (acw.Peer))
                    result = acw.Peer;
                else if (javaObject is IJavaObject && type.IsInstanceOfType (javaObject))
                    result = javaObject;
                else if (javaObject is string s && type.IsAssignableFrom (typeof (Java.Lang.String)))
                    result = new Java.Lang.String (s);
                else
                    result = Activator.CreateInstance (PeerType (javaObject, type), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object [] { handle, JniHandleOwnership.DoNotTransfer }, null);
            }
            JniHandles.Release (handle, transfer);
            return result;
        }

        static Type PeerType(object javaObject, Type type)
        {
            foreach (var name in JavaNames (javaObject)) {
                foreach (var t in BoundTypes (name)) {
                    if (t.IsInterface || !type.IsAssignableFrom (t))
                        continue;
                    var concrete = t.IsAbstract ? InvokerOf (t) : t;
                    if (concrete != null)
                        return concrete;
                }
            }
            if (!type.IsInterface && !type.IsAbstract)
                return type;
            return InvokerOf (type) ?? throw new InvalidCastException ("No managed type for Java class " + ClassOf (javaObject) + " as " + type);
        }

        static Type InvokerOf(Type type)
        {
            var register = type.GetCustomAttribute<RegisterAttribute> (false);
            if (type.IsInterface && !string.IsNullOrEmpty (register?.Connector))
                return type.Assembly.GetType (register.Connector.Replace ('/', '+'));
            return type.Assembly.GetType (type.FullName + "Invoker");
        }

        /// <summary>Managed types whose [Register] names the Java class.</summary>
        static IEnumerable<Type> BoundTypes(string name)
        {
            lock (gate) {
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies ()) {
                    if (assembly.IsDynamic || !scanned.Add (assembly))
                        continue;
                    if (assembly != typeof (JavaStandIns).Assembly && !assembly.GetReferencedAssemblies ().Any (a => a.Name == "Mono.Android"))
                        continue;
                    Type[] types;
                    try {
                        types = assembly.GetTypes ();
                    } catch (ReflectionTypeLoadException e) {
                        types = e.Types.Where (t => t != null).ToArray ();
                    }
                    foreach (var t in types) {
                        var register = t.GetCustomAttribute<RegisterAttribute> (false);
                        if (register == null)
                            continue;
                        if (!bound.TryGetValue (register.Name, out var list))
                            bound [register.Name] = list = new List<Type> ();
                        list.Add (t);
                    }
                }
                return bound.TryGetValue (name, out var found) ? found.ToArray () : new Type [0];
            }
        }
    }
}
