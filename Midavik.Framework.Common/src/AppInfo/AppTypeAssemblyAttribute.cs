/*
 * Assembly-level attribute holding one ApplicationType flag value, read through AppType when
 * plugin assemblies are matched to the running application.
 */
using System;
namespace Midavik.Framework.Common.AppInfo
{
  [AttributeUsage(AttributeTargets.Assembly)]
  public class AppTypeAssemblyAttribute : Attribute
  {
    private ApplicationType _appType;

    public AppTypeAssemblyAttribute(ApplicationType appType)
    {
      _appType = appType;
    }

    public ApplicationType AppType
    {
      get { return _appType; }
    }
  }
}
