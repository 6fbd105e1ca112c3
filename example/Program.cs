/*
 * Builds a one-part polygon with a hole, reduces its points for zoom 10 and turns each ring into a
 * LocationCollection for a MapMultiPolygon, which a MapRegionDTO then holds. The shape goes onto a
 * MapLayer and the layer into an 800 by 600 Map before any view is set, because SetView notifies
 * only layers already among the map's Children. Show sets three views in turn and, after a layout
 * pass for each, prints where the Path is placed and every figure's pixel points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Maps.MapControl;
using PelvoZa.libSvDTO;
using static System.FormattableString;

namespace PelvoZa.libSvBingMapsMultiShape.Example
{
    // What a page using the library does: reduce a region's shape for the map's zoom level, draw it
    // as a MapMultiPolygon on a layer of a map, then follow a pan and a zoom.
    public static class Program
    {
        public static void Main()
        {
            MapMultiShapeEntryDTO entry = new MapMultiShapeEntryDTO { shapeType = "Polygon" };
            // The exterior ring is given closed, with its first point repeated at the end, while
            // the hole is left open.
            entry.ExteriorRing = Ring(46.2, 14.4, 46.2, 14.6, 46.0, 14.6, 46.0, 14.4, 46.2, 14.4);
            entry.InteriorRings = new List<List<PointDTO>> { Ring(46.15, 14.45, 46.15, 14.55, 46.05, 14.55, 46.05, 14.45) };
            MapMultiShapeDTO shape = new MapMultiShapeDTO { shapeType = "Polygon", shapeList = new List<MapMultiShapeEntryDTO> { entry } };

            double zoomLevel = 10;
            MapMultiShapeDTO reduced = MapMultiShapeTools.ReducePointsByZoomLevel(shape, zoomLevel);
            MapMultiPolygon polygon = new MapMultiPolygon();
            // Flattens every part into one list of rings, each part's exterior ring first and its
            // holes after it; an entry whose InteriorRings is null would make Concat throw
            // ArgumentNullException.
            polygon.Vertices = reduced.shapeList.SelectMany(e => new[] { e.ExteriorRing }.Concat(e.InteriorRings)).Select(Locations).ToList();
            // The coordinates given match the exterior ring's box, latitude 46.0 to 46.2 by
            // longitude 14.4 to 14.6, and its middle, 46.1 and 14.5.
            MapRegionDTO region = new MapRegionDTO(1, "Example region", polygon, 14.5, 46.1, 46.2, 14.4, 46.0, 14.6);

            Map map = new Map { Width = 800, Height = 600 };
            MapLayer layer = new MapLayer();
            layer.Children.Add(region.mapMultiShape);
            map.Children.Add(layer);
            Console.WriteLine(region.name);
            // At zoom 10 the world is 256 * 1024 = 262144 pixels wide, so the 0.2 degree wide box
            // spans about 145.6 pixels; the pan puts its north-west corner near the viewport's
            // middle, (400, 300), and the zoom keeps it there while the points double.
            Show(map, region, "first layout", new Location(region.centerLatY, region.centerLngX), zoomLevel);
            Show(map, region, "after a pan", new Location(region.northWestLat, region.northWestLng), zoomLevel);
            Show(map, region, "after a zoom", map.Center, zoomLevel + 1);
        }

        private static List<PointDTO> Ring(params double[] latLng)
        {
            List<PointDTO> ring = new List<PointDTO>();
            // Reads the numbers in pairs, latitude first; an odd count makes latLng[i + 1] run
            // past the end and throw IndexOutOfRangeException.
            for (int i = 0; i < latLng.Length; i += 2)
            {
                ring.Add(new PointDTO { latitude = latLng[i], longitude = latLng[i + 1] });
            }
            return ring;
        }

        private static LocationCollection Locations(List<PointDTO> ring)
        {
            LocationCollection locations = new LocationCollection();
            foreach (PointDTO point in ring)
            {
                locations.Add(new Location(point.latitude, point.longitude));
            }
            return locations;
        }

        private static void Show(Map map, MapRegionDTO region, string title, Location center, double zoomLevel)
        {
            map.SetView(center, zoomLevel);
            // The path's points and slot are read only after this measure and arrange pass, so
            // they reflect the view just set.
            map.UpdateLayout();
            // The casts expect Content to be a Path with a PathGeometry whose figures each start
            // with a PolyLineSegment; the figure points are offsets from the slot.
            Path path = (Path)region.mapMultiShape.Content;
            Rect slot = LayoutInformation.GetLayoutSlot(path);
            // Invariant keeps '.' as the decimal mark whatever the current culture.
            Console.WriteLine(Invariant($"{title}: placed at ({slot.X:0.#}, {slot.Y:0.#})"));
            foreach (PathFigure figure in ((PathGeometry)path.Data).Figures)
            {
                Console.WriteLine("  figure: " + string.Join(" ", ((PolyLineSegment)figure.Segments[0]).Points.Select(p => Invariant($"({p.X:0.#}, {p.Y:0.#})"))));
            }
        }
    }
}
