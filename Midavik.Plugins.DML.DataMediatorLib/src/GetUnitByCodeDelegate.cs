/*
 * Callback for DataMediator.GetUnitByCode; with none set, that method returns -1.
 */
using System;

namespace Midavik.Plugins.DML.DataMediatorLib
{
    public delegate Nullable<Int32> GetUnitByCodeDelegate(string unitCode);
}
