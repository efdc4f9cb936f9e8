using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using Midavik.Framework.LangTransRes;
using Midavik.Framework.Common.AppInfo;

namespace Midavik.Framework.Common.PluginsHelper
{
  public class PluginsHlp
  {
    private static PluginsHlp _pluginsHlp = null;
    /// <summary>
    /// Locking on a Type object, which other code can also lock on.
    /// </summary>
    private static Object _lock = typeof(PluginsHlp);

    /// <summary>
    /// Lazily builds the single instance under a lock; the first call scans and loads all plugins.
    /// </summary>
    public static PluginsHlp Singleton()
    {
      lock (_lock)
      {
        if (_pluginsHlp == null)
        {
          _pluginsHlp = new PluginsHlp();
        }
        return _pluginsHlp;
      }
    }

    private List<Assembly> _loadedAssemblies;

    /// <summary>
    /// Perform first initialization of plugins helper
    /// </summary>
    private PluginsHlp()
    {
      // get AppType of current app
      Dictionary<string, ApplicationType> appTypeDictionary = new Dictionary<string, ApplicationType>();
      // Executable file names, lower case, mapped to application types; any other host stays
      // UNDEFINED.
      appTypeDictionary.Add("tm.exe", ApplicationType.ANALYST);
      appTypeDictionary.Add("designer.exe", ApplicationType.DESIGNER);
      ApplicationType currAppType = ApplicationType.UNDEFINED;

      foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
      {
        // Only the first loaded .exe assembly is examined, matched or not.
        if (assembly.ManifestModule.Name.EndsWith(".exe"))
        {
          string key = assembly.ManifestModule.Name.ToLower();
          if (appTypeDictionary.ContainsKey(key))
          {
            currAppType = appTypeDictionary[key];
          }
          break;
        }
      }

      _loadedAssemblies = new List<Assembly>();

      // load plugins
      foreach (String fileName in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll", SearchOption.TopDirectoryOnly))
      {
        // Every DLL in the program folder is loaded, even when it is later skipped; a DLL that
        // cannot load is skipped.
        Assembly pluginAssembly;
        try
        {
          pluginAssembly = Assembly.LoadFrom("file://" + fileName);
        }
        catch (BadImageFormatException)
        {
          continue;
        }
        catch (FileLoadException)
        {
          continue;
        }
        object[] attr = pluginAssembly.GetCustomAttributes(typeof(AppTypeAssemblyAttribute), false);
        // Requires exactly one attribute and at least one flag shared with the host; an UNDEFINED
        // host therefore loads no plugins.
        if (attr != null && attr.Length == 1 && (((AppTypeAssemblyAttribute)attr[0]).AppType & currAppType) > 0)
        {
          _loadedAssemblies.Add(pluginAssembly);
        }
      }
    }

    /// <summary>
    /// Gets all children of type, even of the interface
    /// </summary>
    /// <param name="baseType">base type or interface to inherit from</param>
    /// <returns>list of children</returns>
    public IEnumerable<Type> GetAllChildrenOfType(Type baseType)
    {
      foreach (Type type in GetAllExportedTypes())
      {
        // Interfaces match by full name, classes by inheritance; the base type itself is not
        // returned.
        if (type.GetInterface(baseType.ToString()) != null || type.IsSubclassOf(baseType))
          yield return type;
      }
    }

    /// <summary>
    /// Gets all exported types in all loaded assemblies (plugins)
    /// </summary>
    /// <returns>all exported types list</returns>
    private IEnumerable<Type> GetAllExportedTypes()
    {
      // Types are enumerated lazily, so each iteration queries the assemblies again.
      foreach (Assembly pluginAssembly in _loadedAssemblies)
      {
        foreach (Type type in pluginAssembly.GetExportedTypes())
        {
          yield return type;
        }
      }
    }
  }
}
