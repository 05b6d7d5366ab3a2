/*
 * Holds one discount with its owner, classification types, dates, amounts and child collections of
 * items, distributor and institution rows, boundaries and comments. TypeKeyIdentifier derives a
 * short prefix from the Type key. GetChangeLogs reports a fixed set of tracked fields with their
 * current values for the change log, while the insert and delete logs are not provided.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using System;
using System.Collections.Generic;

namespace Dalnetix.GrossToNet.Domain
{
    public class G2NDiscount : BaseObject, IChangeLogObject
    {
        /// <summary>
        /// Only this constructor assigns BeTypeNumber; 680 matches the _0680 suffix on most column
        /// names used in GetChangeLogs.
        /// </summary>
        public G2NDiscount()
        {
            BeTypeNumber = 680;
        }

        /// <summary>
        /// Builds an instance carrying only its Id, with every other property at its default;
        /// CreateDomain in G2NDiscountExt uses it to point a rebuilt item at its discount by id.
        /// </summary>
        public G2NDiscount(Guid id)
        {
            this.Id = id;
        }

        public virtual User Owner { get; set; }
        public virtual DramerexType State { get; set; }
        public virtual DramerexType Type { get; set; }
        public virtual DramerexType Frequency { get; set; }
        public virtual string Number { get; set; }
        public virtual string DistributorNumber { get; set; }
        public virtual string Name { get; set; }
        public virtual DateTime Date { get; set; }
        public virtual DateTime RequestedFrom { get; set; }
        public virtual DateTime RequestedTo { get; set; }
        public virtual DateTime ApplianceDate { get; set; }
        public virtual string Note { get; set; }
        public virtual byte[] BinaryData { get; set; }
        /// <summary>
        /// Self-reference to another discount; CreateDto tolerates null here and flattens a set
        /// parent to its Id.
        /// </summary>
        public virtual G2NDiscount ParentDiscount { get; set; }
        public virtual bool DisableCreatingTO { get; set; }
        public virtual bool IsDirectPayout { get; set; }
        public virtual bool LoadAllSales { get; set; }
        public virtual G2NTemplate Template { get; set; }
        public virtual decimal Bonus { get; set; }
        public virtual decimal Paid { get; set; }
        public virtual Period Period { get; set; }
        /// <summary>
        /// Of the four child collections, CreateDto converts only Items, and only when loadItems is
        /// true.
        /// </summary>
        public virtual IList<G2NDiscountItem> Items { get; set; }
        public virtual IList<G2NDiscountDistribInst> DistributorsAndInstitutions { get; set; }
        public virtual IList<G2NDiscountBoundary> Boundaries { get; set; }
        public virtual IList<G2NDiscountComment> Comments { get; set; }
        public virtual bool EndAllIntersectionsOnAction { get; set; }

        public virtual string TypeKeyIdentifier
        {
            get
            {
                // Returns the part of Type.Key before the first underscore, or the first character
                // when there is no underscore: "AB_CD" gives "AB", "X9" gives "X", and "_A" gives
                // an empty string. Type must be set and its Key non-empty, otherwise the getter
                // throws.
                if(this.Type.Key.IndexOf('_') != -1)
                {
                    return this.Type.Key.Substring(0, this.Type.Key.IndexOf('_'));
                }
                return this.Type.Key[0].ToString();
            }
        }

        /// <summary>
        /// Builds a new list on every call, each entry holding the property's current value as
        /// NewValue; ValidFrom and ValidTo are inherited from BaseObject. Owner, Paid, BinaryData,
        /// ParentDiscount, Template, Period, EndAllIntersectionsOnAction and the collections are
        /// not tracked.
        /// </summary>
        public virtual List<ChangeLogElement> GetChangeLogs()
        {
            List<ChangeLogElement> changeLogs = new List<ChangeLogElement>
            {
                new ChangeLogElement { ColumnName = "ID_0023_STATE", PropertyName = "State", NewValue = this.State },
                new ChangeLogElement { ColumnName = "ID_0023_TYPE", PropertyName = "Type", NewValue = this.Type },
                new ChangeLogElement { ColumnName = "ID_0023_FREQUENCY", PropertyName = "Frequency", NewValue = this.Frequency },
                new ChangeLogElement { ColumnName = "NUMBER_0680", PropertyName = "Number", NewValue = this.Number },
                new ChangeLogElement { ColumnName = "DISTRIBUTOR_NUMBER_0680", PropertyName = "DistributorNumber", NewValue = this.DistributorNumber },
                new ChangeLogElement { ColumnName = "NAME_0680", PropertyName = "Name", NewValue = this.Name },
                new ChangeLogElement { ColumnName = "DATE_0680", PropertyName = "Date", NewValue = this.Date },
                new ChangeLogElement { ColumnName = "REQUESTEDFROM_0680", PropertyName = "RequestedFrom", NewValue = this.RequestedFrom },
                new ChangeLogElement { ColumnName = "REQUESTEDTO_0680", PropertyName = "RequestedTo", NewValue = this.RequestedTo },
                new ChangeLogElement { ColumnName = "VALIDFROM_0680", PropertyName = "ValidFrom", NewValue = this.ValidFrom },
                new ChangeLogElement { ColumnName = "VALIDTO_0680", PropertyName = "ValidTo", NewValue = this.ValidTo },
                new ChangeLogElement { ColumnName = "APPLIANCE_DATE_0680", PropertyName = "ApplianceDate", NewValue = this.ApplianceDate },
                new ChangeLogElement { ColumnName = "NOTE_0680", PropertyName = "Note", NewValue = this.Note },
                new ChangeLogElement { ColumnName = "DISABLE_CREATING_TO_0680", PropertyName = "DisableCreatingTO", NewValue = this.DisableCreatingTO },
                new ChangeLogElement { ColumnName = "BONUS_0680", PropertyName = "Bonus", NewValue = this.Bonus},
                new ChangeLogElement { ColumnName = "NAME_0680", PropertyName = "Name", NewValue = this.Name},
                new ChangeLogElement { ColumnName = "ISDIRECTPAYOUT_0680", PropertyName = "IsDirectPayout", NewValue = this.IsDirectPayout},
                new ChangeLogElement { ColumnName = "LOADALLSALES_0680", PropertyName = "LoadAllSales", NewValue = this.LoadAllSales},
            };

            return changeLogs;
        }

        /// <summary>
        /// Returns null rather than an empty list, so any consumer of IChangeLogObject must check
        /// for null before iterating; GetDeleteLogs below behaves the same.
        /// </summary>
        public virtual List<ChangeLogElement> GetInsertLogs()
        {
            return null;
        }

        public virtual List<ChangeLogElement> GetDeleteLogs()
        {
            return null;
        }
    }
}
