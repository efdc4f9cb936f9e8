/*
 * Exception whose message is the translated text for a LangTransIds key, looked up at
 * construction; the key itself is also kept.
 */
using System;
using Midavik.Framework.LangTransRes;

namespace Midavik.Framework.Common.Base
{
  public class MidavikException : Exception
  {
    private LangTransIds _message;

    public MidavikException(LangTransIds message)
      : base(LangTransManager.GetLangTrans(message))
    {
      this._message = message;
    }
  }
}
