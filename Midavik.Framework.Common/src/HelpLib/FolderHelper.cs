/*
 * Resolves folder paths for the process through a singleton whose constructor checks once whether
 * a machine-wide application data folder and a fixed drive folder exist. Each getter returns the
 * matching folder or falls back to the program's base directory. Results reflect the moment of
 * first use, so folders created later are not noticed.
 */
using System;
using System.IO;

namespace Midavik.Framework.Common.HelpLib
{
  public class FolderHelper
  {
    private static readonly FolderHelper instance = new FolderHelper();

    private String commonApplicationDataFolder;
    private Boolean commonApplicationDataFolderExists;

    private String commonTm3Folder;
    private Boolean commonTm3FolderExists;

    private FolderHelper()
    {
      // Built under the machine-wide application data folder, not a per-user one, so every user
      // resolves the same path.
      commonApplicationDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "PribeTia\\TM5\\");
      commonApplicationDataFolderExists = Directory.Exists(commonApplicationDataFolder);

      commonTm3Folder = @"c:\TM5";
      commonTm3FolderExists = Directory.Exists(commonTm3Folder);
    }

    public static FolderHelper Instance
    {
      get { return instance; }
    }

    /// <summary>
    /// Several getters return this same folder and share the same fallback to the executable's base
    /// directory when it is missing.
    /// </summary>
    public String GetMidavikSstsFolder()
    {
      return !commonApplicationDataFolderExists ? AppDomain.CurrentDomain.BaseDirectory : commonApplicationDataFolder;
    }

    public String GetMidavikLangFolder()
    {
      return !commonApplicationDataFolderExists ? AppDomain.CurrentDomain.BaseDirectory : commonApplicationDataFolder;
    }

    public String GetMidavikMlfiFolder()
    {
      return !commonApplicationDataFolderExists ? AppDomain.CurrentDomain.BaseDirectory : commonApplicationDataFolder;
    }

    public String GetMidavikRpfsFolder()
    {
      return !commonApplicationDataFolderExists ? AppDomain.CurrentDomain.BaseDirectory : commonApplicationDataFolder;
    }

    public String GetMidavikGKeyFolder()
    {
      return !commonApplicationDataFolderExists ? AppDomain.CurrentDomain.BaseDirectory : commonApplicationDataFolder;
    }

    public String GetMidavikTemplatesFolder()
    {
      // Unlike the other getters, adds a Templates subfolder to whichever base is chosen.
      return Path.Combine(commonApplicationDataFolderExists ? commonApplicationDataFolder : AppDomain.CurrentDomain.BaseDirectory, "Templates");
    }

    public String GetProjectsFolder()
    {
      // Returns the fixed drive folder as it is when it exists; otherwise returns a Projects
      // folder beside the executable, which need not exist.
      return !commonTm3FolderExists ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Projects") : commonTm3Folder;
    }

    public String GetMidavikMawscFolder()
    {
      return !commonApplicationDataFolderExists ? AppDomain.CurrentDomain.BaseDirectory : commonApplicationDataFolder;
    }
  }

}
