using System.Collections.Generic;

namespace PelvoZa.libSvDTO
{
    /// <summary>
    /// A shape made of one or more parts, each with its own rings.
    /// </summary>
    public class MapMultiShapeDTO
    {
        private string _shapeType;
        private List<MapMultiShapeEntryDTO> _shapeList;

        /// <summary>
        /// Names the geometry type, such as "Polygon".
        /// </summary>
        public string shapeType
        {
            get { return _shapeType; }
            set { _shapeType = value; }
        }
        public List<MapMultiShapeEntryDTO> shapeList
        {
            get { return _shapeList; }
            set { _shapeList = value; }
        }
    }
}
