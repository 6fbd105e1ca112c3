/*
 * Draws several geographic rings or lines on a Bing Maps control as a single WPF Path. Callers add
 * location lists as polygons, which are closed by appending their first point, or as polylines,
 * which are kept as given. Setting ProjectedPoints builds one PathGeometry with one figure per
 * point collection and assigns it as the Path's Data.
 */
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Maps.MapControl;

namespace PelvoZa.libSvBingMapsMultiShape
{
    public class MapMultiGeometry:MapMultiShapeBase
    {
        private IList<PointCollection> _projectedPoints;
        /// <summary>
        /// The base receives a new Path; the ProjectedPoints setter later casts EncapsulatedShape
        /// to Path to draw into it.
        /// </summary>
        public MapMultiGeometry():base(new Path())
        {
            Vertices = new List<LocationCollection>();
        }

        public void AddPolygonVertices(IList<LocationCollection> locationCollectionList)
        {
            if (Vertices == null)
                Vertices = new List<LocationCollection>();
            if (locationCollectionList != null)
            {
                foreach (var locationCollection in locationCollectionList)
                {
                    // Closes each ring in the caller's own collection, so A,B,C becomes A,B,C,A.
                    // An empty collection throws here.
                    if (!locationCollection[0].Equals(locationCollection[locationCollection.Count - 1]))
                    {
                        locationCollection.Add(locationCollection[0]);
                    }
                    Vertices.Add(locationCollection);
                }   
                // A new list fires the change callback, which listens to every ring and reprojects.
                Vertices = new List<LocationCollection>(Vertices);
            }
            
        }
        public void AddPolylineVertices(IList<LocationCollection> locationCollectionList)
        {
            if (Vertices == null)
                Vertices = new List<LocationCollection>();
            if (locationCollectionList != null)
            {
                foreach (var locationCollection in locationCollectionList)
                {
                    Vertices.Add(locationCollection);
                }
                // A new list fires the change callback, which listens to every ring and reprojects.
                Vertices = new List<LocationCollection>(Vertices);
            }
        }
        public override IList<PointCollection> ProjectedPoints
        {
            get
            {
                // The getter never returns null; it lazily creates an empty list without redrawing
                // anything.
                if (_projectedPoints == null)
                    _projectedPoints = new List<PointCollection>();
                return _projectedPoints;
            }
            set
            {
                _projectedPoints = value;
                // A null value leaves the previously drawn Data in place.
                if (_projectedPoints != null)
                {
                    var pathGeometry = new PathGeometry();
                    foreach (var projectedPoint in _projectedPoints)
                    {
                        var polyLineSegment = new PolyLineSegment();
                        polyLineSegment.Points = projectedPoint;
                        var pathFigure = new PathFigure();
                        // The figure starts at the first point, and the segment repeats it, which
                        // adds no visible line. An empty collection throws here.
                        pathFigure.StartPoint = projectedPoint[0];
                        pathFigure.Segments.Add(polyLineSegment);
                        pathGeometry.Figures.Add(pathFigure);
                    }
                    ((Path) EncapsulatedShape).Data = pathGeometry;
                }
            }
        }
    }
}
