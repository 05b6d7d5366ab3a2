/*
 * Watch state codes; the default value 0 is NotWatched, not Unknown.
 */
namespace Welvolor.PharmInfoSk.Model
{
    public enum WatchStatus
    {
        Unknown = -1,
        NotWatched = 0,
        Watched = 100,
        WatchingStopped = 200
    }
}
