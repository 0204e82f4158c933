// Stand-in for the Android platform: java.lang.Class and java.lang.reflect as the app uses them, over
// .NET reflection on the stand-in classes: a declared field is found by its Java name, a declared method
// by its Java name or that name as C# spells it (setForceShowIcon, SetForceShowIcon).
using System;
using System.Linq;
using System.Reflection;
using Android.Runtime;

namespace Java.Lang
{
    [Register ("java/lang/Class", DoNotGenerateAcw=true)]
    public sealed class Class : Object
    {
        readonly Type type;

        Class(Type type)
        {
            this.type = type;
        }

        public static Class FromType(Type type)
        {
            return new Class (type);
        }

        public string Name => type.FullName;

        public Reflect.Field GetDeclaredField(string name)
        {
            // Searches base classes too, unlike Java's getDeclaredField, which finds only fields
            // declared by the class itself and throws NoSuchFieldException for inherited ones.
            for (var t = type; t != null; t = t.BaseType) {
                var field = t.GetField (name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (field != null)
                    return new Reflect.Field (field);
            }
            throw new NoSuchFieldException (name);
        }

        public Reflect.Method GetDeclaredMethod(string name, params Class[] parameterTypes)
        {
            var csharpName = char.ToUpperInvariant (name [0]) + name.Substring (1);
            var types = (parameterTypes ?? new Class [0]).Select (c => c.type).ToArray ();
            // Searches base classes too, unlike Java's getDeclaredMethod, which finds only methods
            // the class itself declares.
            for (var t = type; t != null; t = t.BaseType) {
                var method = t.GetMethods (BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault (m => (m.Name == name || m.Name == csharpName) && m.GetParameters ().Select (p => p.ParameterType).SequenceEqual (types));
                if (method != null)
                    return new Reflect.Method (method);
            }
            throw new NoSuchMethodException (name);
        }

        public override string ToString() => "class " + Name;
    }

    [Register ("java/lang/Boolean", DoNotGenerateAcw=true)]
    public sealed class Boolean : Object
    {
        readonly bool value;

        public Boolean(bool value)
        {
            this.value = value;
        }

        /// <summary>The class of the primitive boolean.</summary>
        public static Class Type { get; } = Class.FromType (typeof (bool));

        public bool BooleanValue() => value;

        public override string ToString() => value ? "true" : "false";
    }

    [Register ("java/lang/NoSuchFieldException", DoNotGenerateAcw=true)]
    public class NoSuchFieldException : Exception
    {
        public NoSuchFieldException(string message) : base (message)
        {
        }
    }

    [Register ("java/lang/IllegalAccessException", DoNotGenerateAcw=true)]
    public class IllegalAccessException : Exception
    {
        public IllegalAccessException(string message) : base (message)
        {
        }
    }

    [Register ("java/lang/NoSuchMethodException", DoNotGenerateAcw=true)]
    public class NoSuchMethodException : Exception
    {
        public NoSuchMethodException(string message) : base (message)
        {
        }
    }
}

namespace Java.Lang.Reflect
{
    [Register ("java/lang/reflect/Field", DoNotGenerateAcw=true)]
    public sealed class Field : Java.Lang.Object
    {
        readonly FieldInfo field;

        internal Field(FieldInfo field)
        {
            this.field = field;
        }

        public bool Accessible { get; set; }

        /// <summary>A private field can be read only once made accessible, as in Java.</summary>
        public Java.Lang.Object Get(Java.Lang.Object obj)
        {
            if (!field.IsPublic && !Accessible)
                throw new Java.Lang.IllegalAccessException (field.Name);
            // A field holding a primitive gives null here, unlike Java, which returns it boxed (a
            // boolean as a Boolean).
            return field.GetValue (field.IsStatic ? null : obj) as Java.Lang.Object;
        }
    }

    [Register ("java/lang/reflect/Method", DoNotGenerateAcw=true)]
    public sealed class Method : Java.Lang.Object
    {
        readonly MethodInfo method;

        internal Method(MethodInfo method)
        {
            this.method = method;
        }

        public bool Accessible { get; set; }

        /// <summary>Boxed Java primitives are passed as the primitives the method takes.</summary>
        public Java.Lang.Object Invoke(Java.Lang.Object obj, params Java.Lang.Object[] args)
        {
            var values = (args ?? new Java.Lang.Object [0]).Select (a => a switch {
                Java.Lang.Boolean b => (object) b.BooleanValue (),
                Java.Lang.Integer i => i.IntValue (),
                _ => a,
            }).ToArray ();
            try {
                // Accessible is never checked, unlike Java, where invoking a private method
                // without setAccessible(true) throws IllegalAccessException; a primitive result
                // also gives null instead of being boxed.
                return method.Invoke (method.IsStatic ? null : obj, values) as Java.Lang.Object;
            } catch (TargetInvocationException e) {
                throw new InvocationTargetException (e.InnerException?.Message);
            }
        }
    }

    [Register ("java/lang/reflect/InvocationTargetException", DoNotGenerateAcw=true)]
    public class InvocationTargetException : Java.Lang.Exception
    {
        public InvocationTargetException(string message) : base (message)
        {
        }
    }
}
