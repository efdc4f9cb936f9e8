/*
 * Event data carrying a layer key and a property name, set once in the constructor and exposed
 * read-only.
 */
using System;

namespace PribeTia.Framework.LayerDataLib
{
 public class LayerEventArgs : EventArgs
 {
  private string layerKey;
  private string propertyName;

  public LayerEventArgs(string layerKey, string propertyName)
  {
   this.layerKey = layerKey;
   this.propertyName = propertyName;
  }

  public string LayerKey
  {
   get { return layerKey; }
  }

  public string PropertyName
  {
   get { return propertyName; }
  }
 }
}
