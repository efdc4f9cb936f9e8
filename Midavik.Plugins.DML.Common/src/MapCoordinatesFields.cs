/*
 * Numbers map coordinate fields from zero: W, H, then unit id.
 */
namespace Midavik.Plugins.DML.Common
{
	public enum MapCoordinatesFields { MapCoordinatesW = 0, MapCoordinatesH, MapCoordinatesUnitId };
}
