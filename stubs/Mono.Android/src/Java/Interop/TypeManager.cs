// Stand-in for the Android platform: Java.Interop's type registration, which binding assemblies call
// for their Java packages, and the attribute naming a bound generic type's Java type parameters.
using System;
using System.Collections.Generic;

namespace Java.Interop
{
    public static class TypeManager
    {
        static readonly Dictionary<string, Converter<string, Type>> packages = new Dictionary<string, Converter<string, Type>> ();

        public static void RegisterPackages(string[] packages, Converter<string, Type>[] lookups)
        {
            lock (TypeManager.packages) {
                for (int i = 0; i < packages.Length; i++)
                    TypeManager.packages [packages [i]] = lookups [i];
            }
        }

        /// <summary>mappings holds Java name and managed type name pairs, one "java:managed" entry each.</summary>
        public static string LookupTypeMapping(string[] mappings, string javaType)
        {
            foreach (var mapping in mappings) {
                int colon = mapping.IndexOf (':');
                if (colon > 0 && string.CompareOrdinal (mapping, 0, javaType, 0, colon) == 0 && colon == javaType.Length)
                    return mapping.Substring (colon + 1);
            }
            return null;
        }
    }

    [AttributeUsage (AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method)]
    public sealed class JavaTypeParametersAttribute : Attribute
    {
        public JavaTypeParametersAttribute(string[] typeParameters)
        {
            TypeParameters = typeParameters;
        }

        public string[] TypeParameters { get; }
    }
}
