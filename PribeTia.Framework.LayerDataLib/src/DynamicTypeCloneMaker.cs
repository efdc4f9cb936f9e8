using System;
using System.Collections.Generic;
using System.Reflection;

namespace PribeTia.Framework.LayerDataLib
{
 //============================================================================
 /// <summary>
 /// Clone creator Base for dynamic run time type.
 /// </summary>
 /// <remarks>This is a repository for dynamic ICloneMaker generics.</remarks>
 public class DynamicTypeCloneMaker
 {
  static Dictionary<Type, ICloneMaker> type2cloneMaker = new Dictionary<Type, ICloneMaker>();
  static object locker = new object();

  /// <summary>
  /// Creates a clone of managed object.
  /// </summary>
  /// <param name="src">Object to clone.</param>
  /// <returns>Cloned object.</returns>
  public static Object Clone(Object src)
  {
   // A null source throws here, before the lock is taken.
   Type srcType = src.GetType();
   object retVal;
   // The lock guards the cache and also the Clone call, so clones of any types run one at a time.
   lock (locker)
   {
    if (!type2cloneMaker.ContainsKey(srcType))
    {
     // The first request for a runtime type builds SimpleTypeCloneMaker of that type through its
     // parameterless constructor and caches it for later calls.
     Type classDefinition = typeof(SimpleTypeCloneMaker<>);
     Type genericClass = classDefinition.MakeGenericType(srcType);
     type2cloneMaker[srcType] = (ICloneMaker)genericClass.GetConstructor(new Type[0]).Invoke(new object[0]);
    }
    retVal = type2cloneMaker[srcType].Clone(src);
   }//lock
   return retVal;
  }
 }
}
