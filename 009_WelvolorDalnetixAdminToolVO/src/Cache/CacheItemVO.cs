using System;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.Cache
{
    /// <summary>
    /// Record of one cache item for object caching
    /// </summary>
    public class CacheItemVO
    {

        /// <summary>
        /// Id
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Timestamp
        /// </summary>
        public int Timestamp { get; set; }

        /// <summary>
        /// Type that is stored in this item
        /// </summary>
        public string TypeName { get; set; }

        /// <summary>
        /// This is true if item exists in (DB, Review or Activity) after action is done
        /// </summary>
        public bool ObjectExistsAfterAction { get; set; }

    }
}
