using System;
using System.Collections.Generic;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Instituce
    /// </summary>
    [Serializable]
    public class Institution : BaseObject, IChangeLogObject
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public Institution() { IntsUntis = new List<InstitutionUnit>(); Workplaces = new List<Workplace>();BeTypeNumber = (int)BeTypes.Institution; }

        /// <summary>
        /// Konstruktor s důsledkem na záznam kdo i kdy
        /// </summary>
        public Institution(Guid id) : this() { Id = id; }

        /// <summary>
        /// Typ subjektu
        /// </summary>
        public virtual string CompType { get; set; }

        /// <summary>
        /// Id number 1
        /// </summary>
        public virtual string Idno1 { get; set; }

        /// <summary>
        /// Id number 2
        /// </summary>
        public virtual string Idno2 { get; set; }

        /// <summary>
        /// Id number 3
        /// </summary>
        public virtual string Idno3 { get; set; }

        /// <summary>
        /// Jméno
        /// </summary>
        public virtual string Name { get; set; }

        /// <summary>
        /// Tisk
        /// </summary>
        public virtual string PrintName { get; set; }

        /// <summary>
        /// Třídění
        /// </summary>
        public virtual string SortName { get; set; }

        /// <summary>
        /// VDL (kvalifikace)
        /// </summary>
        public virtual int? Vdl { get; set; }


        /// <summary>
        /// Address
        /// </summary>
        public virtual Address Address { get; set; }
        

        /// <summary>
        /// Logged under ID_0023_INSTTYPE as its Id. When it is null, Guid.Empty is logged instead.
        /// </summary>
        public virtual DramerexType InstitutionType { get; set; }

        /// <summary>
        /// Relation to institution units
        /// </summary>
        public virtual IList<InstitutionUnit> IntsUntis { get;set; }

        /// <summary>
        /// Relation to branch offices
        /// </summary>
        public virtual IList<Workplace> Workplaces { get; set; }

        /// <summary>
        /// Identifikační číslo
        /// </summary>
        public virtual string Ico { get; set; }

        /// <summary>
        /// Daňové identifikační číslo
        /// </summary>
        public virtual string Dic { get; set; }

        /// <summary>
        /// IBAN
        /// </summary>
        public virtual string IBAN { get; set; }

        #region IChangeLogObject Members

        /// <summary>
        /// Just process changelog for dfitems ?
        /// </summary>
        /// <returns></returns>
        public virtual List<ChangeLogElement> GetChangeLogs()
        {
            // Only these five columns are change-logged. A property missing from this list is not
            // tracked. For example, when InstitutionType is null the entry carries Guid.Empty
            // rather than null.
            return new List<ChangeLogElement>
            {
                new ChangeLogElement {ColumnName = "NAME_0012" , PropertyName = "Name", NewValue = Name}, 
                new ChangeLogElement {ColumnName = "ID_0023_INSTTYPE" , PropertyName = "InstitutionType", NewValue =  InstitutionType != null ? InstitutionType.Id : Guid.Empty},
                new ChangeLogElement {ColumnName = "ICO_0012" , PropertyName = "Ico", NewValue =  Ico},
                new ChangeLogElement {ColumnName = "DIC_0012" , PropertyName = "Dic", NewValue =  Dic},
                new ChangeLogElement {ColumnName = "IBAN_0012" , PropertyName = "IBAN", NewValue =  IBAN},

            };

        }

        /// <summary>
        /// Inserted values, do not process changelog for dfitems ?
        /// </summary>
        /// <returns></returns>
        public virtual List<ChangeLogElement> GetInsertLogs()
        {
            // Returns null, not an empty list, so callers must check for null before enumerating.
            return null;
        }

        /// <summary>
        /// Deleted valuews, do not process changelog for dfitems ?
        /// </summary>
        /// <returns></returns>
        public virtual List<ChangeLogElement> GetDeleteLogs()
        {
            // Also returns null rather than an empty list.
            return null;
        }
        #endregion
    }
}
