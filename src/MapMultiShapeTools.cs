using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Maps.MapControl;
using Microsoft.Maps.MapControl.Core;
using PelvoZa.libSvDTO;

namespace PelvoZa.libSvBingMapsMultiShape
{
    /// <summary>
    /// Reduces point counts for coarse zoom levels by snapping coordinates to the pixel grid of
    /// that level and then dropping duplicates.
    /// </summary>
    public static class MapMultiShapeTools
    {
        /// <summary>
        /// Decimal places to round to, indexed by zoom level minus one (21 entries for levels 1 to
        /// 21).
        /// </summary>
        private static int[] roundByLevel = new int[] { 2, 2, 2, 4, 4, 7, 7, 7, 5, 5, 5, 5, 5, 6, 6, 6, 7, 7, 7, 7, 8 };  //if a zoom level reduces more than expected then you must implement round by lat/lng.  Precision decimal places must also be checked.

        //This number is the Bing Maps Zoom Level where the projection of points in lat and lng degrees = 1 pixel per point (16.05=1 for Latitude and 34.17=1 for Longitude for zoom level 15)
        public const double ReductionMaxZoomLevel = 14;

        public static MapMultiShapeDTO ReducePointsByZoomLevel(MapMultiShapeDTO shp, double zoomLevel)
        {
            //This method builds a new MapMultiShapeDTO and reduces the point count by using the following 2 steps for each ring: 
            //  1) Rounding the Lat/Lng to the pixel grid and the decimal places indicated by roundByLevel (5=1.1 yards, 6=11cm, 7=1.1cm resolution)
            //      This reduces points that ARE NOT VISIBLE AT THE GIVEN ZOOM LEVEL - a valid reduction  IMPORTANT - if you see the border get larger and dissapear at larger zoom levels you have rounded too much for a round by integer level
            //  2) Remove identical points in the rounded ring

            if (shp == null) throw new System.Exception("Tried to reduce points for a shape without any points, not a fatal error - OK to continue");

            //If we are above the max zoom level we do not reduce shapes, but return the original
            if (zoomLevel > MapMultiShapeTools.ReductionMaxZoomLevel) return shp;

            // Builds a new shape; the input shape is not changed.
            MapMultiShapeDTO resultShape = new MapMultiShapeDTO();
            resultShape.shapeType = shp.shapeType;
            resultShape.shapeList = new List<MapMultiShapeEntryDTO>();
            foreach (var entry in shp.shapeList)
            {
                MapMultiShapeEntryDTO newEntry = new MapMultiShapeEntryDTO();
                newEntry.shapeType = entry.shapeType;
                newEntry.ExteriorRing = ReduceRingPointsByZoomLevel(entry.ExteriorRing, zoomLevel);
                newEntry.InteriorRings = new List<List<PointDTO>>();
                foreach (var interiorRing in entry.InteriorRings)
                {
                    newEntry.InteriorRings.Add(ReduceRingPointsByZoomLevel(interiorRing, zoomLevel));
                }

                resultShape.shapeList.Add(newEntry);
            }
            return resultShape;
        }

        private static List<PointDTO> ReduceRingPointsByZoomLevel(List<PointDTO> pointlist, double zoomLevel)
        {
            // Zoom level N maps to index N-1, and Convert.ToInt32 rounds half to even, so 2.5
            // becomes 2. Index 21 passes the check but is past the last entry; callers stay safe
            // only because levels above 14 return earlier.
            int level = Convert.ToInt32(zoomLevel) - 1;
            if (level < 0 | level > roundByLevel.Length) throw new System.Exception("Invalid zoom level sent to ReduceRingPointsByZoomLevel");
            int roundTo = roundByLevel[level];
            List<PointDTO> roundedPointList = new List<PointDTO>();
            foreach (PointDTO p in pointlist)
            {
                PointDTO roundedPoint = new PointDTO();
                // Snaps to the nearest multiple of one pixel's span in degrees, then rounds to the
                // level's decimal places. Example at level 1: longitude 1.0 / 0.703125 ≈ 1.42,
                // which rounds to 1, giving 0.703125, then 0.70 at 2 decimals.
                roundedPoint.longitude = System.Math.Round((Math.Round(p.longitude / lonPointsPerPixelPerLevel[level], 0) * lonPointsPerPixelPerLevel[level]), roundTo);
                roundedPoint.latitude = System.Math.Round((Math.Round(p.latitude / latPointsPerPixelPerLevel[level], 0) * latPointsPerPixelPerLevel[level]), roundTo);
                roundedPointList.Add(roundedPoint);
            }

            return ReducePoints(roundedPointList, roundTo);
        }

        /// <summary>
        /// The roundDecimalPoints value is not used; only duplicate removal runs, and the list
        /// passed in is changed in place and returned.
        /// </summary>
        public static List<PointDTO> ReducePoints(List<PointDTO> pointList, int roundDecimalPoints)
        {
            RemoveIdenticalPointsInList(pointList);
            return pointList;
        }


        //Remove duplicate points - this occurs after lat/lng are rounded to a given number of decimal places
        private static void RemoveIdenticalPointsInList(List<PointDTO> pointList)
        {
            // Sorting by latitude and then longitude puts equal points next to each other so they
            // can be compared pairwise.
            List<PointDTO> sortedList = pointList.OrderBy(p => p.latitude).ThenBy(p => p.longitude).ToList<PointDTO>();
            for (int i = 0; i < sortedList.Count - 1; i++)
            {

                if (sortedList[i].Compare(sortedList[i + 1]))
                {
                    pointList.Remove(sortedList[i]);
                    pointList.Remove(sortedList[i]);
                }

            }
        }

        /// <summary>
        /// Removes the middle point of three when the two segments have proportional deltas,
        /// meaning they are collinear. After a removal it steps back one index to recheck the new
        /// triple.
        /// </summary>
        private static void LinePointReduction(List<PointDTO> pointList, int roundDecimalPoints)
        {
            for (int i = 0; i < pointList.Count - 2; )
            {
                if (i < 0)
                {
                    i = 0;
                }
                if (i + 2 < pointList.Count)
                {
                    double lastSegmentLat, thisSegmentLat, lastSegmentLng, thisSegmentLng;
                    lastSegmentLat = pointList[i].latitude - pointList[i + 1].latitude;
                    thisSegmentLat = pointList[i + 1].latitude - pointList[i + 2].latitude;
                    lastSegmentLng = pointList[i].longitude - pointList[i + 1].longitude;
                    thisSegmentLng = pointList[i + 1].longitude - pointList[i + 2].longitude;

                    //Remove unnecessary points along lines
                    //Note that points that could be eliminated due to being on a straight line from beyond 3 points back are not eliminated
                    if (Math.Round(thisSegmentLat * lastSegmentLng, 6) == Math.Round(lastSegmentLat * thisSegmentLng, roundDecimalPoints))
                    {
                        pointList.RemoveAt(i + 1);
                        i--;
                    }
                    else
                    {
                        i++;
                    }
                }
            }
        }


        #region private static reference arrays

        #region mercator

        //latPointsPerPixelPerLevel array holds the constant values describing the projection of the earth into a 
        //  256x256 box for maps http://msdn.microsoft.com/en-us/library/bb259689.aspx
        private static double[] latPointsPerPixelPerLevel = new double[]{0.621993485739498, 0.310996742869749, 0.155498371434874, 0.0777491857174372, 0.0388745928587186, 
                                                                         0.0194372964293593, 0.00971864821467965, 0.00485932410733983, 0.00242966205366991, 0.00121483102683496, 
                                                                         0.000607415513417478, 0.000303707756708739, 0.00015185387835437, 7.59269391771848E-05, 3.79634695885924E-05, 
                                                                         1.89817347942962E-05, 9.4908673971481E-06, 4.74543369857405E-06, 2.37271684928702E-06, 1.18635842464351E-06, 
                                                                         5.93179212321755E-07};

        //lonPointsPerPixelPerLevel array holds the constant values describing the projection of the earth into a 256x256 
        //  box for maps http://msdn.microsoft.com/en-us/library/bb259689.aspx
        private static double[] lonPointsPerPixelPerLevel = new double[]{0.703125, 0.3515625, 0.17578125, 0.087890625, 0.0439453125, 0.02197265625, 0.010986328125, 0.0054931640625, 
                                                                         0.00274658203125, 0.001373291015625, 0.0006866455078125, 0.00034332275390625, 0.000171661376953125, 8.58306884765625E-05, 
                                                                         4.29153442382812E-05, 2.14576721191406E-05, 1.07288360595703E-05, 5.36441802978516E-06, 2.68220901489258E-06, 
                                                                         1.34110450744629E-06, 6.7055225372314E-07};

        //ref: http://msdn.microsoft.com/en-us/library/bb259689.aspx

        //Zoom	Resolution
        //1	78 671 m (48.877 mi)
        //2	39 335 m (24.438 mi)
        //3	19 668 m (12.219 mi)
        //4	9 834 m (6.109 mi)
        //5	4 917 m (3.054 mi)
        //6	2 459 m (1.527 mi)
        //7	1 229 m (0.764 mi)
        //8	614 m (0.382 mi)
        //9	307 m (0.191 mi)
        //10	153 m (0.095 mi)
        //11	77 m (0.048 mi)
        //12	38 m (0.024 mi)
        //13	19 m (0.012 mi)
        //14	10 m (0.006 mi)
        //15	5 m (0.003 mi)
        //16	2 m (0.001 mi)
        //17	1 m (3.281 ft)
        //18	0.60 m (1.969 ft)
        //19	0.30 m (0.984 ft)
        #endregion
        #endregion



    }
}
