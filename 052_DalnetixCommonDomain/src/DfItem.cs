using System;
using System.Collections.Generic;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Konfigurace voleb uživatele na kartě
    /// </summary>
    [Serializable]
	public class DfItem : BusinessEntity
	{
		/// <summary>
		/// Konstruktor
		/// </summary>
        public DfItem() { DfValueHistory = new List<DfValueHistory>(); DfValues = new List<DfValue>(); BeTypeNumber = 61; }

		/// <summary>
        /// Konstruktor s důsledkem na záznam kdo i kdy
		/// </summary>
        public DfItem(System.Guid id) : this() { Id = id; }

		/// <summary>
        /// USER.DFITEM - Atributy, dasable apod.
		/// </summary>
        public virtual System.String Attributes { get; set; }
        
		/// <summary>
        /// USER.DFITEM - Typ položky, který způsobí typ omezení v zadávání hodnot
		/// </summary>
        public virtual System.String DataType { get; set; }
        
        /// <summary>
        /// Counterpart of DependsOnProfiles, holding module codes the item depends on.
        /// </summary>
        public virtual System.String DependsOnModules { get; set; }
        
		/// <summary>
        /// USER.DFITEM - Kombinace kódů profilů, při kterých bude možno opsat do položky hodnotu
		/// </summary>
        public virtual System.String DependsOnProfiles { get; set; }
        
		/// <summary>
        /// USER.DFITEM - SQL výraz pro dynamickou položku, posílá se na DB2.
		/// </summary>
        public virtual System.String DynamicSql { get; set; }

        /// <summary>
        /// History window in months. Null leaves it unbounded by time.
        /// </summary>
        public virtual System.Int32? HistoryInMonths { get; set; }

        /// <summary>
        /// History limit by number of entries. Null leaves it unbounded by count.
        /// </summary>
        public virtual System.Int32? HistoryItemCount { get; set; }
        
		/// <summary>
        /// USER.DFITEM - Id number 1
		/// </summary>
        public virtual System.String Idno1 { get; set; }

        /// <summary>
        /// Whether the item's values come from DynamicSql rather than stored values.
        /// </summary>
        public virtual System.Boolean? IsDynamic { get; set; }

		/// <summary>
        /// USER.DFITEM - Klíč pro kontrolu přidání položky na stránku a pro překlad
		/// </summary>
        public virtual System.String Key { get; set; }

        /// <summary>
        /// Whether value changes are also written to DfValueHistory.
        /// </summary>
        public virtual System.Boolean? LogHistory { get; set; }

		/// <summary>
        /// USER.DFITEM - Název ve formě pro překlady
		/// </summary>
        public virtual System.String Name { get; set; }
        
        /// <summary>
        /// Id of the preceding item. Null when the item has none.
        /// </summary>
        public virtual System.Guid? Predecessor { get; set; }
        
		/// <summary>
        /// USER.DFITEM - Změna položky
		/// </summary>
        public virtual System.Int32 ReadOnly { get; set; }

        /// <summary>
        /// Int flag rather than bool, matching ReadOnly.
        /// </summary>
        public virtual System.Int32 Searchable { get; set; }

		/// <summary>
        /// USER.DFITEM - Zobrazit i v kartě
		/// </summary>
        public virtual System.Int32? ShowOnCard { get; set; }
        
		/// <summary>
        /// USER.DFITEM - Pořadí zobrazení záznamů
		/// </summary>
        public virtual System.Int32 Sorder { get; set; }
        
        /// <summary>
        /// Stored list of allowed values.
        /// </summary>
        public virtual System.String ValueList { get; set; }

        /// <summary>
        /// The group that owns this item. It mirrors DfGroup.DfItems.
        /// </summary>
        public virtual DfGroup DfGroup { get; set; }

        /// <summary>
        /// The constructors start this as an empty list.
        /// </summary>
        public virtual IList<DfValueHistory> DfValueHistory { get; set; }

        /// <summary>
        /// Also started as empty by the constructors.
        /// </summary>
        public virtual IList<DfValue> DfValues { get; set; }

        /// <summary>
        /// The period the item's values belong to.
        /// </summary>
        public virtual Period Period { get; set; }

        /// <summary>
        /// USER.DFITEM - Id produktu
        /// </summary>
        public virtual System.Guid? ProductId { get; set; }

    }
}
