/*
 * Holds the data for one map region: an integer id, a name, the shape control that draws it, a
 * center point and a bounding box given by north-west and south-east corners. The single
 * constructor sets every value, and each property reads or writes its field with no checks.
 */
namespace PelvoZa.libSvBingMapsMultiShape
{
    public class MapRegionDTO
    {

        private int _regionID;
        private string _name;
        private MapMultiShapeBase _mapMultiShape;
        /// <summary>
        /// The center is stored as longitude X and latitude Y, while each corner is stored as a
        /// latitude and longitude pair.
        /// </summary>
        private double _centerLngX;
        private double _centerLatY;
        private double _northWestLat;
        private double _northWestLng;
        private double _southEastLat;
        private double _southEastLng;

        public int regionID
        {
            get { return _regionID; }
            set { _regionID = value; }
        }
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        /// <summary>
        /// This holds a reference to the shape control itself, so later changes to that control's
        /// locations or styling are seen through this object.
        /// </summary>
        public MapMultiShapeBase mapMultiShape
        {
            get { return _mapMultiShape; }
            set { _mapMultiShape = value; }
        }
        public double centerLngX
        {
            get { return _centerLngX; }
            set { _centerLngX = value; }
        }
        public double centerLatY
        {
            get { return _centerLatY; }
            set { _centerLatY = value; }
        }
        public double northWestLat
        {
            get { return _northWestLat; }
            set { _northWestLat = value; }
        }
        public double northWestLng
        {
            get { return _northWestLng; }
            set { _northWestLng = value; }
        }
        public double southEastLat
        {
            get { return _southEastLat; }
            set { _southEastLat = value; }
        }
        public double southEastLng
        {
            get { return _southEastLng; }
            set { _southEastLng = value; }
        }

        /// <summary>
        /// The center is passed longitude first, but each corner is passed latitude first, so
        /// callers must keep the two orders apart.
        /// </summary>
        public MapRegionDTO(int regionID, string name, MapMultiShapeBase mapMultiShape, double centerLngX, double centerLatY, double northWestLat, double northWestLng, double southEastLat, double southEastLng)
        {
            this.regionID = regionID;
            this.name = name;
            this.mapMultiShape = mapMultiShape;
            this.centerLngX = centerLngX;
            this.centerLatY = centerLatY;
            this.northWestLat = northWestLat;
            this.northWestLng = northWestLng;
            this.southEastLat = southEastLat;
            this.southEastLng = southEastLng;
        }

    }


}
