/*
 * Declares an internal callback whose signature matches PropertyChangedEventHandler, for objects
 * holding layers.
 */
using System.ComponentModel;

namespace PribeTia.Framework.LayerDataLib.XsdImpl
{
    interface IAnalystLayerBaseHolder
    {
        void PropertyChanged(object sender, PropertyChangedEventArgs e);
    }
}
