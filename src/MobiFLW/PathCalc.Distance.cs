/*
 * Computes a distance in kilometres from degree coordinates, with no state kept between calls.
 */
using System;

public static partial class Path
{
    public static partial class Calc
    {
        /// <summary>
        /// Great-circle distance in kilometres between two latitude/longitude points (haversine).
        /// </summary>
        public static double calcDist(double lat1, double lon1, double lat2, double lon2)
        {
            double rad = Math.PI / 180.0;
            double dLat = (lat2 - lat1) * rad;
            double dLon = (lon2 - lon1) * rad;
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat1 * rad) * Math.Cos(lat2 * rad) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            // 6371 is the Earth's mean radius in km. For example, (0,0) to (0,1) gives about
            // 111.2.
            return 6371.0 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }
    }
}
