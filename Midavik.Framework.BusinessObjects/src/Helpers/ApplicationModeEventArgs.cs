/*
 * Event data that carries an application mode as a string.
 */
using System;

namespace Midavik.Framework.BusinessObjects.Helpers
{
    public class ApplicationModeEventArgs : EventArgs
    {
        public ApplicationModeEventArgs(string applicationMode)
        {
            ApplicationMode = applicationMode;
        }

        public string ApplicationMode { get; set; }
    }
}
