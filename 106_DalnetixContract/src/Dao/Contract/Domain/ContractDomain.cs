/*
 * Mapped contract aggregate holding party and supplier data, owner, type, template, state, address
 * and payment details. It also holds child lists of entries, field values, states, attachments,
 * media links and commissions. Changes are logged through IChangeLogObject: updates record State
 * and Owner, inserts record one localized "Created" entry, and deletes record nothing. Other
 * entities point back to it through their Contract, SourceContract and ProfitingContract
 * properties, and ParentContract lets one contract refer to another.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.Common.Domain;
using Dalnetix.Resources;

namespace Dalnetix.Contract.Dao.Contract.Domain
{
    public class ContractDomain : BaseObject, IChangeLogObject
    {
        #region Constructors and Destructors
        public ContractDomain()
        {
            BeTypeNumber = 3100;
        }
        #endregion

        #region Properties
        public virtual Person Person { get; set; }

        /// <summary>
        /// The supplier is held both as a raw Guid with an int SupplierType and as a Supplier
        /// string; no link between them is enforced here.
        /// </summary>
        public virtual Guid SupplierId { get; set; }

        public virtual int SupplierType { get; set; }

        public virtual User Owner { get; set; }

        public virtual DramerexType Type { get; set; }

        public virtual ContractTemplate Template{ get; set; }

        public virtual DramerexType Attach { get; set; }

        public virtual DramerexType State { get; set; }

        public virtual Address Address { get; set; }

        public virtual string Number { get; set; }

        /// <summary>
        /// Acceptor is a plain string, while Signator below is a Person reference.
        /// </summary>
        public virtual string Acceptor { set; get; }

        public virtual string Supplier { get; set; }

        public virtual string Street { get; set; }

        public virtual string City { get; set; }

        public virtual string Zip { get; set; }

        public virtual string Country { get; set; }

        public virtual DateTime? SignatureDate { get; set; }

        public virtual string ProviderName { get; set; }

        public virtual string ProviderAddress { get; set; }

        public virtual string ProviderIco { get; set; }

        public virtual string VarSymbol { get; set; }

        public virtual string SpecSymbol { get; set; }

        public virtual string AccountNumber { get; set; }

        public virtual string Description0 { get; set; }

        public virtual string Description1 { get; set; }

        public virtual string Description2 { get; set; }

        public virtual string Bank { get; set; }

        public virtual string ConstSymbol { get; set; }

        public virtual string SpecialistDeputy { get; set; }
        public virtual string Negotiator { get; set; }
        public virtual string Rc { get; set; }

        public virtual string Ico { get; set; }

        public virtual string Dic { get; set; }

        public virtual Person Signator { set; get; }

        /// <summary>
        /// Self-reference; null means no parent contract is set.
        /// </summary>
        public virtual ContractDomain ParentContract { get; set; }

        public virtual string Iban { get; set; }
        public virtual string RelatedContractNo { get; set; }

        /// <summary>
        /// Fully qualified to pick the Product type from Dalnetix.Common.Domain.
        /// </summary>
        public virtual Dalnetix.Common.Domain.Product Product { get; set; }

        #endregion

        #region Children
        
        public virtual IList<CoEntry> Entries { get; set; }

        public virtual IList<CoValue> Values { get; set; }

        public virtual IList<CoState> States { get; set; }

        public virtual IList<CoAttachment> Attachments { get; set; }

        /// <summary>
        /// Only this child list starts as an empty list, so CLMAttachment links can be added to a
        /// fresh instance without a null check; the other child lists have no initializer.
        /// </summary>
        public virtual IList<CLMAttachment> Medias { get; set; } = new List<CLMAttachment>();

        public virtual IList<ContractCommission> ProfitingCommissions { get; set; }

        public virtual IList<ContractCommission> SourceCommissions { get; set; }

        #endregion

        #region IChangeLogObject Members

        /// <summary>
        /// Logs the State and Owner objects themselves rather than their ids, unlike
        /// ContractCommission, which logs contract ids.
        /// </summary>
        public virtual List<ChangeLogElement> GetChangeLogs()
        {
            return new List<ChangeLogElement>
                       {
                           new ChangeLogElement
                               {
                                   ColumnName = "ID_0023_COSTATETYPE",
                                   PropertyName = "State",
                                   NewValue = (State)
                               },
                           new ChangeLogElement
                               {
                                   ColumnName = "ID_0090_OWNER",
                                   PropertyName = "Owner",
                                   NewValue = Owner
                               }
                       };
        }

        /// <summary>
        /// ColumnName is the class name "ContractDomain", and NewValue is the text
        /// Resource.Localize returns for the key "Created".
        /// </summary>
        public virtual List<ChangeLogElement> GetInsertLogs()
        {
            return new List<ChangeLogElement>
                       {
                           new ChangeLogElement
                               {
                                   ColumnName = nameof(ContractDomain),
                                   PropertyName = "Created",
                                   NewValue = Resource.Localize("Created")
                               }
                       };
        }

        /// <summary>
        /// Deletion yields null rather than an empty list, so callers must handle null.
        /// </summary>
        public virtual List<ChangeLogElement> GetDeleteLogs()
        {
            return null;
        }

        #endregion
    }
}
