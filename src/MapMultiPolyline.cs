/*
 * Draws one or more open lines on a map. The base class projects each location list to points
 * relative to the shape's top-left corner and assigns them through ProjectedPoints. This setter
 * turns each point collection into its own figure of one Path geometry. Unlike MapMultiPolygon, no
 * closing point is appended, so figures stay open.
 */
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Maps.MapControl;
using Microsoft.Maps.MapControl.Core;
using PelvoZa.libSvDTO;

namespace PelvoZa.libSvBingMapsMultiShape
{
    public class MapMultiPolyline : MapMultiShapeBase
    {
        public MapMultiPolyline()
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
                // Null clears the stored list but leaves the previously drawn geometry on the
                // Path.
                if (_projectedPoints != null)
                {
                    PathGeometry geometry = new PathGeometry();

                    foreach (PointCollection collection in _projectedPoints)
                    {
                        PolyLineSegment segment = new PolyLineSegment();
                        segment.Points = collection;
                        PathFigure figure = new PathFigure();
                        // Index 0 is read, so every collection must hold at least one point; the
                        // segment then repeats that first point as a zero-length step.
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
