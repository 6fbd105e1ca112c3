/*
 * Tests MapMultiPolygon, MapMultiPolyline and MapMultiGeometry by hosting each on a MapLayer in an
 * 800 by 600 Map, setting a view and running a layout pass, then reading the Path the shape holds
 * as Content. Figures gives each ring's pixel points, relative to the Path's layout slot, and Slot
 * gives where that slot lands in the viewport. The cases are the first layout, rings added or
 * edited later, pan, zoom, replaced or removed rings, and measuring without a layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Maps.MapControl;
using Xunit;
using static System.FormattableString;

namespace PelvoZa.libSvBingMapsMultiShape.Tests
{
    // Expected points are the Web Mercator projection at zoom 2 (a world 1024 pixels wide) of a
    // viewport 800 by 600 centred on (0, 0): longitude 0 is at x 400, latitude 10 at y 271.41.
    public class MapShapeTests
    {
        private static LocationCollection Ring(params double[] latLng)
        {
            LocationCollection ring = new LocationCollection();
            for (int i = 0; i < latLng.Length; i += 2)
            {
                ring.Add(new Location(latLng[i], latLng[i + 1]));
            }
            return ring;
        }

        private static List<LocationCollection> Rings()
        {
            // An open box from latitude 10 to -10 and longitude 0 to 90, and an open triangle
            // inside it; at zoom 2, 90 degrees is 90 / 360 * 1024 = 256 pixels and latitude 10 to
            // -10 is 2 * (300 - 271.41) = 57.18.
            return new List<LocationCollection> { Ring(10, 0, 10, 90, -10, 90, -10, 0), Ring(5, 30, 5, 60, -5, 60) };
        }

        // What a page does: the shape on a layer of a map, a view set and a layout pass run.
        private static Map Host(MapMultiShapeBase shape)
        {
            Map map = new Map { Width = 800, Height = 600 };
            MapLayer layer = new MapLayer();
            layer.Children.Add(shape);
            map.Children.Add(layer);
            // The map starts at zoom 1, so this SetView is a full update; the shape is already on
            // the layer in the map, so the update reaches it.
            map.SetView(new Location(0, 0), 2);
            map.UpdateLayout();
            return map;
        }

        private static string[] Figures(MapMultiShapeBase shape)
        {
            // The casts expect a Path holding a PathGeometry whose figures each start with a
            // PolyLineSegment; anything else throws InvalidCastException.
            PathGeometry geometry = (PathGeometry)((Path)shape.Content).Data;
            return geometry.Figures.Select(f => string.Join(" ", ((PolyLineSegment)f.Segments[0]).Points.Select(p => Invariant($"{p.X:0.##},{p.Y:0.##}")))).ToArray();
        }

        private static string Slot(MapMultiShapeBase shape)
        {
            Rect slot = LayoutInformation.GetLayoutSlot((Path)shape.Content);
            return Invariant($"{slot.X:0.##},{slot.Y:0.##}");
        }

        [Fact]
        public void PolygonAndPolyline_DrawAFigureARingOnTheFirstLayout()
        {
            MapMultiPolygon polygon = new MapMultiPolygon { Vertices = Rings() };
            MapMultiPolyline polyline = new MapMultiPolyline { Vertices = Rings() };
            Host(polygon);
            Host(polyline);

            Assert.Equal(new[] { "0,0 256,0 256,57.18 0,57.18 0,0", "85.33,14.35 170.67,14.35 170.67,42.83 85.33,14.35" }, Figures(polygon));
            // The slot is the projection of latitude 10, longitude 0, the rings' north-west bound;
            // only the polygon's figures repeat their first point.
            Assert.Equal("400,271.41", Slot(polygon));
            Assert.Equal(new[] { "0,0 256,0 256,57.18 0,57.18", "85.33,14.35 170.67,14.35 170.67,42.83" }, Figures(polyline));
        }

        [Fact]
        public void Geometry_ClosesOpenPolygonRingsOnlyAndKeepsPolylineRings()
        {
            LocationCollection open = Ring(10, 0, 10, 90, -10, 90, -10, 0);
            LocationCollection closed = Ring(5, 30, 5, 60, -5, 60, 5, 30);
            MapMultiGeometry polygons = new MapMultiGeometry();
            polygons.AddPolygonVertices(new List<LocationCollection> { open, closed });
            MapMultiGeometry lines = new MapMultiGeometry();
            lines.AddPolylineVertices(new List<LocationCollection> { Ring(10, 0, 10, 90, -10, 90) });
            Map polygonsMap = Host(polygons);
            Map linesMap = Host(lines);

            // The open ring passed in gains its first location as a fifth one, while the already
            // closed ring keeps its four.
            Assert.Equal(5, open.Count);
            Assert.Equal(4, closed.Count);
            Assert.Equal(new[] { "0,0 256,0 256,57.18 0,57.18 0,0", "85.33,14.35 170.67,14.35 170.67,42.83 85.33,14.35" }, Figures(polygons));
            Assert.Equal(new[] { "0,0 256,0 256,57.18" }, Figures(lines));

            // Rings added after the first layout are drawn, and edits to them are followed.
            polygons.AddPolygonVertices(new List<LocationCollection> { Ring(5, 30, 5, 60, -5, 60) });
            lines.AddPolylineVertices(new List<LocationCollection> { Ring(5, 30, 5, 60) });
            polygonsMap.UpdateLayout();
            linesMap.UpdateLayout();
            Assert.Equal(3, Figures(polygons).Length);
            Assert.Equal("85.33,14.35 170.67,14.35", Figures(lines)[1]);
            // Vertices[1] is the ring added above, so a location added to it after layout shows up
            // on the next pass.
            lines.Vertices[1].Add(new Location(-5, 60));
            linesMap.UpdateLayout();
            Assert.Equal("85.33,14.35 170.67,14.35 170.67,42.83", Figures(lines)[1]);
        }

        [Fact]
        public void Polygon_FollowsZoomPanRingChangesAndRemovedRings()
        {
            MapMultiPolygon polygon = new MapMultiPolygon { Vertices = Rings() };
            Map map = Host(polygon);

            // A pan and a zoom waiting together rebuild the points at the new scale.
            map.SetView(new Location(0, 45), 2);
            map.SetView(new Location(0, 45), 3);
            map.UpdateLayout();
            // At zoom 3 the world is 2048 pixels wide, so the box doubles to 512 by 114.36; with
            // the centre at longitude 45, longitude 0 is 45 / 360 * 2048 = 256 pixels left of x
            // 400, giving 144.
            Assert.Equal("0,0 512,0 512,114.36 0,114.36 0,0", Figures(polygon)[0]);
            Assert.Equal("144,242.82", Slot(polygon));

            // A pan alone keeps the zoom, so the points stay the same and only the slot moves back
            // to x 400.
            map.SetView(new Location(0, 0), 3);
            map.UpdateLayout();
            Assert.Equal("0,0 512,0 512,114.36 0,114.36 0,0", Figures(polygon)[0]);
            Assert.Equal("400,242.82", Slot(polygon));

            polygon.Vertices[1].Add(new Location(-5, 30));
            map.UpdateLayout();
            Assert.Equal("170.67,28.7 341.33,28.7 341.33,85.66 170.67,85.66 170.67,28.7", Figures(polygon)[1]);

            // Both null and an empty list leave the Path with no figures, and the empty list also
            // drops the rings drawn before it.
            polygon.Vertices = null;
            map.UpdateLayout();
            Assert.Empty(Figures(polygon));

            polygon.Vertices = Rings();
            map.UpdateLayout();
            polygon.Vertices = new List<LocationCollection>();
            map.UpdateLayout();
            Assert.Empty(Figures(polygon));
        }

        [Fact]
        public void Shape_MeasuredOutsideAMapLayer_Throws()
        {
            Assert.Throws<InvalidOperationException>(() => new MapMultiPolygon().Measure(new Size(100, 100)));
        }
    }
}
