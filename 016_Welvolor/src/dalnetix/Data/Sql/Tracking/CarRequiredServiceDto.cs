/*
 * Carries one car's service state built by GetRequiredService; a NextServiceKm of 0 means no
 * required service lies beyond LastServiceKm.
 */
using dalnetix.Core.Values.Tracking;

namespace dalnetix.Data.Sql.Tracking
{
    #region CarRequiredServiceDto

    public class CarRequiredServiceDto
    {
        public CarVO Car { get; set; }
        public int NextServiceKm { get; set; }
        public int LastServiceKm { get; set; }
        public int ActualKm { get; set; }
    }

    #endregion
}
