/*
 * Attribute placed on enum fields to tie each value to a LangTransIds key for its translated text;
 * one per field, not inherited.
 */
using System;
using Midavik.Framework.LangTransRes;

namespace Midavik.Framework.Common.Enums
{
  [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
  public class EnumTranslationAttribute : Attribute
  {
    private LangTransIds _translationKey;
    public EnumTranslationAttribute(LangTransIds translationKey)
    {
      _translationKey = translationKey;
    }
    public LangTransIds TranslationKey
    {
      get { return _translationKey; }
    }
  }
}
