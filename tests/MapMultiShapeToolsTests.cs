/*
 * Tests MapMultiShapeTools.ReducePointsByZoomLevel on one fixed polygon whose rings each hold
 * points that fall on the same spot at zoom 1. The first test checks the reduced rings as text,
 * that both shapeType values carry over and, by comparing with a fresh Shape(), that the input
 * rings are left unchanged; the second checks the pass-through above ReductionMaxZoomLevel and the
 * two refusals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PelvoZa.libSvDTO;
using Xunit;

namespace PelvoZa.libSvBingMapsMultiShape.Tests
{
    public class MapMultiShapeToolsTests
    {
        internal static List<PointDTO> Ring(params double[] latLng)
        {
            List<PointDTO> ring = new List<PointDTO>();
            for (int i = 0; i < latLng.Length; i += 2)
            {
                ring.Add(new PointDTO { latitude = latLng[i], longitude = latLng[i + 1] });
            }
            return ring;
        }

        internal static MapMultiShapeDTO Shape()
        {
            MapMultiShapeEntryDTO entry = new MapMultiShapeEntryDTO { shapeType = "Polygon" };
            // (0.1, 0.1) and both copies of (0, 0) snap together at zoom 1, and in the hole (5.05,
            // 5.05) snaps onto (5, 5), at 4.98 and 4.92.
            entry.ExteriorRing = Ring(0, 0, 0.1, 0.1, 0, 10, 10, 10, 10, 0, 0, 0);
            entry.InteriorRings = new List<List<PointDTO>> { Ring(5, 5, 5, 8, 8, 8, 8, 5, 5.05, 5.05) };
            return new MapMultiShapeDTO { shapeType = "Polygon", shapeList = new List<MapMultiShapeEntryDTO> { entry } };
        }

        private static string Text(List<PointDTO> ring)
        {
            return string.Join(" ", ring.Select(p => FormattableString.Invariant($"{p.latitude},{p.longitude}")));
        }

        [Fact]
        public void ReducePointsByZoomLevel_SnapsToTheLevelsGridAndDropsIdenticalPoints()
        {
            MapMultiShapeDTO shape = Shape();

            MapMultiShapeDTO reduced = MapMultiShapeTools.ReducePointsByZoomLevel(shape, 1);

            // The three points that snap to (0, 0) are the lowest after sorting; one of them stays.
            Assert.Equal("0,9.84 9.95,9.84 9.95,0 0,0", Text(reduced.shapeList[0].ExteriorRing));
            // The hole keeps four of its five points and starts from another corner than the input
            // does.
            Assert.Equal("4.98,7.73 8.09,7.73 8.09,4.92 4.98,4.92", Text(reduced.shapeList[0].InteriorRings[0]));
            Assert.Equal("Polygon", reduced.shapeType);
            Assert.Equal("Polygon", reduced.shapeList[0].shapeType);
            Assert.Equal(Text(Shape().shapeList[0].ExteriorRing), Text(shape.shapeList[0].ExteriorRing));
            Assert.Equal(Text(Shape().shapeList[0].InteriorRings[0]), Text(shape.shapeList[0].InteriorRings[0]));
        }

        [Fact]
        public void ReducePointsByZoomLevel_ReturnsTheShapeAboveTheMaxZoomAndRefusesNoShapeOrLevelZero()
        {
            MapMultiShapeDTO shape = Shape();

            Assert.Same(shape, MapMultiShapeTools.ReducePointsByZoomLevel(shape, MapMultiShapeTools.ReductionMaxZoomLevel + 1));
            // Assert.Throws needs the exact type, so these pass only if System.Exception itself is
            // thrown, not a subclass.
            Assert.Throws<Exception>(() => MapMultiShapeTools.ReducePointsByZoomLevel(null, 5));
            Assert.Throws<Exception>(() => MapMultiShapeTools.ReducePointsByZoomLevel(shape, 0));
        }
    }
}
