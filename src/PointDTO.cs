namespace PelvoZa.libSvDTO
{
    /// <summary>
    /// A point of a ring in degrees. Equals is not overridden: ReducePoints removes points from a
    /// list by reference.
    /// </summary>
    public class PointDTO
    {
        private double _latitude;
        private double _longitude;

        public double latitude
        {
            get { return _latitude; }
            set { _latitude = value; }
        }
        public double longitude
        {
            get { return _longitude; }
            set { _longitude = value; }
        }

        /// <summary>
        /// True when both coordinates are equal.
        /// </summary>
        public bool Compare(PointDTO point)
        {
            return latitude == point.latitude && longitude == point.longitude;
        }
    }
}
