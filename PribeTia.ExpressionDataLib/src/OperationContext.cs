/*
 * Holds one operation's geo unit IDs, copied into a list when constructed, so later changes to the
 * caller's sequence are not seen.
 */
using System.Collections.Generic;

namespace PribeTia.ExpressionDataLib
{
    public class OperationContext
    {
        List<int> geoUnitSet;

        public OperationContext(IEnumerable<int> geoUnitSet)
        {
            this.geoUnitSet = new List<int>(geoUnitSet);
        }

        public IEnumerable<int> GeoUnitSet
        {
            get { return geoUnitSet; }
        }
    }
}
