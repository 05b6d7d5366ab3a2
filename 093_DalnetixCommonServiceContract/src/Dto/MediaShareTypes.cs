/*
 * Maps each MediaShareType value to a fixed Guid and back. The reverse table is built from the
 * forward one, so the two stay in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public static class MediaShareTypes
    {
        private static readonly Dictionary<MediaShareType, Guid> _toGuid = new Dictionary<MediaShareType, Guid>
        {
            {MediaShareType.DOWNLOAD_LINK_CLIP,new Guid("DEDC726A-B4E2-4DD2-A955-12B020898DA5")},
            {MediaShareType.DOWNLOAD_LINK_EMAIL,new Guid("EEC4529D-F4B4-4DC5-BB73-E8A3BD2C6FA5")},
            {MediaShareType.LANDING_SITE_CLIP,new Guid("0E6F3655-993D-4078-BD0E-0A4C17B5D8A2")},
            {MediaShareType.LANDING_SITE_EMAIL,new Guid("94FD6E49-73F1-45B7-BCFF-1A155BBBA7CF")}
        };

        /// <summary>
        /// Declared after _toGuid because static initializers run in textual order. ToDictionary
        /// would throw if two entries shared a Guid.
        /// </summary>
        private static readonly Dictionary<Guid, MediaShareType> _fromGuid =
            _toGuid.ToDictionary(kv => kv.Value, kv => kv.Key);
        
        /// <summary>
        /// Throws KeyNotFoundException for an enum value missing from the table.
        /// </summary>
        public static Guid ToGuid(this MediaShareType id) => _toGuid[id];
        /// <summary>
        /// For an unknown Guid, returns false and leaves id at its default.
        /// </summary>
        public static bool TryGetId(Guid guid, out MediaShareType id) => _fromGuid.TryGetValue(guid, out id);
    }
}
