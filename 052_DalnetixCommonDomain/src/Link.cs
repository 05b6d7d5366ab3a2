using System;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Link entita.
    /// </summary>
    [Serializable]
    public class Link : BaseObject
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public Link() { BeTypeNumber = 902; }

        /// <summary>
        /// Konstruktor s důsledkem na záznam kdo i kdy
        /// </summary>
        public Link(Guid id) : this() { Id = id; }

        /// <summary>
        /// Nazev linku
        /// </summary>
        public virtual string Name { get; set; }

        /// <summary>
        /// Url linku
        /// </summary>
        public virtual string Url { get; set; }

        /// <summary>
        /// Typ linky1
        /// </summary>
        public virtual DramerexType LinkType { get; set; }

        /// <summary>
        /// Ikona odkazu
        /// </summary>
        public virtual byte[] Icon { get; set; }

        /// <summary>
        /// Chci zobrazit jen vřízené (Publikované)
        /// </summary>
        public virtual bool Published { get; set; }
    }
}
