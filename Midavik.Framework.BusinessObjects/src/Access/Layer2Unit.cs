/*
 * Holds a layer name paired with a unit id; both are fixed by the constructor and exposed
 * read-only.
 */
namespace Midavik.Framework.BusinessObjects.Access
{
    public class Layer2Unit
    {
        string _layerName;
        int _unitId;

        public Layer2Unit(string layerName, int unitId)
        {
            _layerName = layerName;
            _unitId = unitId;
        }

        public string LayerName
        {
            get { return _layerName; }
        }

        public int UnitId
        {
            get { return _unitId; }
        }
    }
}
