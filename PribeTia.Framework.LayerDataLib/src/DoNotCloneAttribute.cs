/*
 * Field-only marker attribute with a static check that reports whether a given field carries it,
 * inherited markers included.
 */
using System;
using System.Linq;
using System.Reflection;

namespace PribeTia.Framework.LayerDataLib
{
 [AttributeUsage(AttributeTargets.Field, Inherited = true)]
 public class DoNotCloneAttribute : Attribute
 {
  public static bool DoNotClone(FieldInfo fi)
  {
   object[] attribs = fi.GetCustomAttributes(typeof(DoNotCloneAttribute), inherit: true);

   // Returns on the first match, so any number of markers gives true.
   foreach (DoNotCloneAttribute attrib in attribs.OfType<DoNotCloneAttribute>())
    return true;

   return false;
  }
 }
}
