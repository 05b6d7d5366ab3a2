/*
 * Computes the great-circle distance in meters between two points given in degrees, using the
 * haversine formula on a sphere of mean Earth radius.
 */
using System;

namespace Dalnetix.Common.Service
{
    public static class GeoDistanceCalculator
    {
        private const double EarthRadiusMeters = 6371000d; // average Earth radius in meters

        public static double HaversineMeters(double lat1, double lon1, double lat2, double lon2)
        {
            var dLat = ToRadians(lat2 - lat1);
            var dLon = ToRadians(lon2 - lon1);

            var a =
                Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                Math.Cos(ToRadians(lat1)) * Math.Cos(ToRadians(lat2)) *
                Math.Sin(dLon / 2) * Math.Sin(dLon / 2);

            // c is the central angle in radians. For example, points one degree of latitude apart
            // give about 111,195 m.
            var c = 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1d - a));
            return EarthRadiusMeters * c;
        }

        private static double ToRadians(double degrees)
        {
            return degrees * Math.PI / 180.0;
        }
    }
}
