using System;

namespace Midavik.Framework.BusinessObjects.Interfaces
{
    /// <summary>
    /// The main window as seen from business objects, so they can set its caption without referring
    /// to the form itself.
    /// </summary>
    public interface IMainForm
    {
        /// <summary>
        /// Shows the project's file name in the main window caption
        /// if the project naming convention is preserved otherwise
        /// shows the name of the main executable
        /// </summary>
        /// <param name="projectName"></param>
        void SetProjectName(String projectName);
    }
}
