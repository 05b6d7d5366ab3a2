/*
 * Extends UpValueBase with a single Entry Guid; its parameterless constructor sets nothing of its
 * own.
 */
using System;

namespace Dalnetix.Common.Domain
{

    /// <summary>
    /// Dalnetix.Economicts.Domain.EDUpValue
    /// </summary>
    [Serializable]
    public class EdUpValue : UpValueBase
    {
        /// <summary>
        /// Entry
        /// </summary>
        public virtual Guid Entry { get; set; }

        #region Constructors

        public EdUpValue() { }

        #endregion

    }
}
