/*
 * Locks zoom changes in ApplicationState when created and unlocks them on Dispose. A using block
 * therefore releases the lock even when an exception leaves it.
 */
using System;

namespace Midavik.Framework.BusinessObjects.Helpers
{
    public class ChangeZoomAutoLock : IDisposable
    {
        #region Constructors
        public ChangeZoomAutoLock()
        {
            ApplicationState.Instance.LockChangeZoom();
        }
        #endregion
        #region Implementation of IDisposable interface
        public void Dispose()
        {
            ApplicationState.Instance.UnlockChangeZoom();
        }
        #endregion

    }
}
