/*
 * Names a type of geographic unit, referenced by GeoUnit.GeoType, and keeps its units in GeoUnits,
 * which the constructor starts as an empty list.
 */
using System;
using System.Collections.Generic;

using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{

    /// <summary>
    /// Hierarchie zeměpisných jednotek
    /// </summary>
    [Serializable]
    public class GeoUnitType : BusinessEntity
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public GeoUnitType() { GeoUnits = new List<GeoUnit>(); BeTypeNumber = 111; }

        public virtual System.String Key { get; set; }

        /// <summary>
        /// Název skupiny
        /// </summary>
        public virtual System.String Name { get; set; }

        /// <summary>
        /// Ordering value, like Sorder on GeoUnit.
        /// </summary>
        public virtual Int32 Sorder { get; set; }

        public virtual IList<GeoUnit> GeoUnits { get; set; }
    }
}
