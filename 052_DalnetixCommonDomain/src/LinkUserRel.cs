using System;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Vztah k uživateli
    /// </summary>
    [Serializable]
    public class LinkUserRel : BaseObject
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public LinkUserRel() { BeTypeNumber = 904; }

        /// <summary>
        /// Konstruktor s důsledkem na záznam kdo i kdy
        /// </summary>
        public LinkUserRel(Guid id) : this() { Id = id; }

        /// <summary>
        /// Relace na link
        /// </summary>
        public virtual Link Link { get; set; }

        /// <summary>
        /// Relace na User
        /// </summary>
        public virtual User User { get; set; }
    }
}
