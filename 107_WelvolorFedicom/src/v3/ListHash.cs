using System.Collections.Generic;

namespace Welvolor.Fedicom.v3
{
    /// <summary>
    /// Hash of a list built from its items in order, so lists that Equals finds equal item by
    /// item give the same hash. A null item counts as 0.
    /// </summary>
    internal static class ListHash
    {
        internal static int Of<T>(List<T> list)
        {
            unchecked
            {
                var hash = 41;
                foreach (var item in list)
                    hash = hash * 59 + (item == null ? 0 : item.GetHashCode());
                return hash;
            }
        }
    }
}
