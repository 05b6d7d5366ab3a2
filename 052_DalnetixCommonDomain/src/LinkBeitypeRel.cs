using System;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Vztah k beitype
    /// </summary>
    [Serializable]
    public class LinkBeitypeRel : BaseObject
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public LinkBeitypeRel() { BeTypeNumber = 903; }

        /// <summary>
        /// Konstruktor s důsledkem na záznam kdo i kdy
        /// </summary>
        public LinkBeitypeRel(Guid id) : this() { Id = id; }

        /// <summary>
        /// Relace na link
        /// </summary>
        public virtual Link Link { get; set; }

        /// <summary>
        /// Relace na dramerexType
        /// </summary>
        public virtual DramerexType DramerexType { get; set; }
    }
}
