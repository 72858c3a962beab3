/*
 * Reflection helpers that scan every type in every loaded assembly. They return the concrete types
 * that derive from a given type, with or without that type itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace TorviVia.NaturalLanguage {
  public static class TypeExtensions {
    public static Type[] Subclasses(this Type type) {
      List<Type> allTypes = new List<Type>();
      AppDomain.CurrentDomain.GetAssemblies().Each(a => allTypes.AddRange(a.GetTypes()));

      // IsSubclassOf excludes the type itself and interface implementations, and abstract types
      // are filtered out.
      return (from Type mytype in allTypes
        where mytype.IsSubclassOf(type) && !mytype.IsAbstract
        select mytype).ToArray();
    }

    public static Type[] TypeAndSubclasses(this Type type) {
      List<Type> allTypes = new List<Type>();
      AppDomain.CurrentDomain.GetAssemblies().Each(a => allTypes.AddRange(a.GetTypes()));

      // The type itself is included only if it is not abstract.
      return (from Type mytype in allTypes
        where (mytype == type || mytype.IsSubclassOf(type)) && !mytype.IsAbstract
        select mytype).ToArray();
    }
  }
}
