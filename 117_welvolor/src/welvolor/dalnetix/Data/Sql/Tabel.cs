namespace welvolor.dalnetix.Data.Sql
{
    /// <summary>
    /// Table numbers of the data objects, as the tables are named (T1200_ACTIVITY_HISTORY is 1200).
    /// </summary>
    public enum Tabel
    {
        T0204_ACTIVITYTARGET = 204,
        T0208_ACTIVITYSTATE = 208,
        T0209_ACTIVITYSTATELOG = 209,
        T1200_ACTIVITY_HISTORY = 1200
    }
}
