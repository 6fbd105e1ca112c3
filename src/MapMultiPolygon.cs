using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Maps.MapControl;
using Microsoft.Maps.MapControl.Core;
using PelvoZa.libSvDTO;

namespace PelvoZa.libSvBingMapsMultiShape
{
    //Single Polygons are only a Single Ring
    //Multi Part Polygons are made up of multiple Rings - the first ring with a given winding direction is the exterior, and all rings with the other winding direction are interior holes
    public class MapMultiPolygon : MapMultiShapeBase
    {
        public MapMultiPolygon()
            : base(new Path())
        {
            //Nothing to do

        }

        private IList<PointCollection> _projectedPoints;
        public override IList<PointCollection> ProjectedPoints
        {
            get { return _projectedPoints; }
            set
            {
                _projectedPoints = value;
                if (_projectedPoints != null)
                {
                    PathGeometry geometry = new PathGeometry();

                    foreach (PointCollection collection in _projectedPoints)
                    {
                        // Closes the ring by repeating its first point when the ends differ. This
                        // changes the collection that was passed in, and an empty ring would throw
                        // here.
                        if (!collection[0].Equals(collection[collection.Count - 1]))
                        {
                            collection.Add(collection[0]);
                        }
                        PolyLineSegment segment = new PolyLineSegment();
                        segment.Points = collection;
                        PathFigure figure = new PathFigure();
                        figure.StartPoint = collection[0];
                        figure.Segments.Add(segment);
                        geometry.Figures.Add(figure);
                    }
                    ((Path)(EncapsulatedShape)).Data = geometry;
                }
            }
        }

    }
}
