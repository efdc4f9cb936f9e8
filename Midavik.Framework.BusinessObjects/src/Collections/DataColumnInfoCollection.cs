/*
 * Gives a list of DataColumnInfo entries its own named collection type.
 */
using System.Collections.Generic;
using Midavik.Framework.BusinessObjects.Access;

namespace Midavik.Framework.BusinessObjects.Collections
{
    public class DataColumnInfoCollection : List<DataColumnInfo>
    {
    }
}
