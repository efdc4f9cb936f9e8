/*
 * Turns off a layer manager's notifications for a using scope and restores the captured previous
 * value once, on disposal; nested lockers must be disposed innermost first, or an inner one sets
 * false again.
 */
using System;

namespace PribeTia.Framework.LayerDataLib
{
    /// <summary>
    /// Locks the <see cref="IAllLayerManager.NotificationEnabled"/> property and
    /// resets it to it's original value on disposed
    /// </summary>
    public class AllLayerManagerNotificationLocker : IDisposable
    {
        private bool isDisposed;
        /// <summary>
        /// Value read before the constructor set notifications to false; Dispose writes it back.
        /// </summary>
        private bool oldNotificationEnabled;
        private IAllLayerManager allLayermanager;
        public AllLayerManagerNotificationLocker(IAllLayerManager allLayermanager)
        {
            isDisposed = false; 
            this .allLayermanager = allLayermanager;
            this.oldNotificationEnabled = allLayermanager.NotificationEnabled;
            allLayermanager.NotificationEnabled = false;
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls, or the finalizer after an explicit dispose, restore the
            // value only once.
            if (isDisposed)
            {
                return;
            }

            allLayermanager.NotificationEnabled = oldNotificationEnabled;

            isDisposed = true;

            if (disposing)
            {
                GC.SuppressFinalize(this);
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        ~AllLayerManagerNotificationLocker()
        {
            Dispose(false);
        }
    }
}
