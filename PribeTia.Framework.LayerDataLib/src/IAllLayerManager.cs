/*
 * Declares the contract for a component that holds analyst layers by string key, tracks an active
 * layer and each layer's z-index, and raises events when layers are added, updated, removed,
 * reloaded or reordered, with a NotificationEnabled flag that has its own change event.
 */
using System;
using PribeTia.Framework.LayerDataLib.XsdImpl;

namespace PribeTia.Framework.LayerDataLib
{
    public interface IAllLayerManager
    {
        event System.EventHandler LayerAdded;
        event System.EventHandler LayerUpdated;
        event System.EventHandler LayerRemoved;
        event System.EventHandler LayersReloaded;
        event System.EventHandler LayerPropertyChanged;
        event System.EventHandler LayersZOrderChanged;
        event System.EventHandler LayerLabelsChanged;
        event System.EventHandler NotificationEnabledStatusChanged;
        event System.EventHandler ExternalEvent;

        /// <summary>
        /// Lets outside code raise an event through the manager; its parameters match the
        /// ExternalEvent handler signature.
        /// </summary>
        void PushExternalEvent(object sender, System.EventArgs eventArgs);

        AnalystLayerBase GetLayer(string layerKey);

        bool ContainsLayer(string layerKey);

        bool NotificationEnabled { get; set; }

        int LayersCount { get; }

        AnalystLayerBase ActiveLayer { get; set; }

        void UpdateLayerZIndex(AnalystLayerBase analystLayerBase, int layerZIndex);
    }
}
