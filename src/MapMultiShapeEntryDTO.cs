using System.Collections.Generic;

namespace PelvoZa.libSvDTO
{
    /// <summary>
    /// One part of a shape: its exterior ring and the interior rings (holes) inside it.
    /// </summary>
    public class MapMultiShapeEntryDTO
    {
        private string _shapeType;
        private List<PointDTO> _exteriorRing;
        private List<List<PointDTO>> _interiorRings;

        /// <summary>
        /// Names the geometry type, such as "Polygon".
        /// </summary>
        public string shapeType
        {
            get { return _shapeType; }
            set { _shapeType = value; }
        }
        public List<PointDTO> ExteriorRing
        {
            get { return _exteriorRing; }
            set { _exteriorRing = value; }
        }
        public List<List<PointDTO>> InteriorRings
        {
            get { return _interiorRings; }
            set { _interiorRings = value; }
        }
    }
}
