/*
 * Calls the map GUI lock on ApplicationState when created and the unlock on Dispose. Wrapping it
 * in a using block keeps each lock paired with an unlock.
 */
using System;

namespace Midavik.Framework.BusinessObjects.Helpers
{
    public class MapGuiAutoLock : IDisposable
    {
        #region Constructors
        public MapGuiAutoLock()
        {
            ApplicationState.Instance.LockMapGui();
        }
        #endregion
        #region Implementation of IDisposable interface
        public void Dispose()
        {
            ApplicationState.Instance.UnlockMapGui();
        }
        #endregion

    }
}
