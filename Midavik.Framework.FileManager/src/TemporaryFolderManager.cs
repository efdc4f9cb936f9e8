/*
 * Creates uniquely named temporary folders under the user's temp directory and tracks them so they
 * can be removed one at a time or all together. One shared instance, created lazily under a lock,
 * keeps a registry of created folder paths that is guarded by locking on the dictionary itself.
 * The two delete methods catch errors from the delete instead of passing them to the caller.
 */
using System.Collections.Generic;
using System.IO;

namespace Midavik.Framework.FileManager
{
    public class TemporaryFolderManager
    {
        public static TemporaryFolderManager Instance
        {
            get
            {
                lock (_lock)
                {
                    if (null == _instance)
                    {
                        _instance = new TemporaryFolderManager();
                    }
                    return _instance;
                }
            }
        }

        //creates a temp. subfolder under user's temp folder
        public string CreateSubfolder()
        {
            // GetTempFileName creates an empty file with a unique name, and deleting that file
            // frees the name so a directory can be created at the same path.
            var fi = new FileInfo(Path.GetTempFileName());
            string folderPath = fi.FullName;
            fi.Delete();

            DirectoryInfo diTempFolder = Directory.CreateDirectory(folderPath);
            lock (_createdFolders)
            {
                // Keys are full paths. The value is always true and only whether a key is present
                // is used.
                _createdFolders[diTempFolder.FullName] = true;
            }

            return diTempFolder.FullName;
        }

        public void ClearSubfolders()
        {
            lock (_createdFolders)
            {
                // Each folder is deleted recursively, and a failure on one folder does not stop
                // the loop from trying the rest.
                foreach (string createdFolder in _createdFolders.Keys)
                {
                    try
                    {
                        var di = new DirectoryInfo(createdFolder);
                        if (di.Exists)
                        {
                            di.Delete(true);
                        }
                    }
                    catch
                    {
                        //silently ignore
                    }
                }

                // Every entry is cleared, including folders whose delete failed, so those folders
                // stay on disk but are no longer tracked.
                _createdFolders.Clear();
            }
        }

        public void DeleteSubfolder(string folderPath)
        {
            try
            {
                var di = new DirectoryInfo(folderPath);

                if (di.Exists)
                {
                    try
                    {
                        // The entry is removed before the delete, so a failed delete leaves the
                        // folder on disk but untracked. A folder not created by this class is
                        // still deleted if it exists.
                        lock (_createdFolders)
                        {
                            if (_createdFolders.ContainsKey(di.FullName))
                            {
                                _createdFolders.Remove(di.FullName);
                            }
                        }

                        di.Delete(true);
                    }
                    catch
                    {
                        //silently ignore
                    }
                }
            }
            catch
            {
                //silently ignore
            }
        }

        private TemporaryFolderManager()
        {
            _createdFolders = new Dictionary<string, bool>();
        }

        private static TemporaryFolderManager _instance = null;

        private Dictionary<string, bool> _createdFolders;
        private static object _lock = typeof(TemporaryFolderManager);
    }
}
