/*
 * Calls the layer-property-changed lock on ApplicationState when created and the matching unlock
 * on Dispose. A using block keeps the two paired even on exceptions.
 */
using System;

namespace Midavik.Framework.BusinessObjects.Helpers
{
    public class LayerPropertyChangedAutoLock : IDisposable
    {
        #region Constructors
        public LayerPropertyChangedAutoLock()
        {
            ApplicationState.Instance.LockLayerPropertyChanged();
        }
        #endregion
        #region Implementation of IDisposable interface
        public void Dispose()
        {
            ApplicationState.Instance.UnlocLayerPropertyChanged();
        }
        #endregion

    }
}
