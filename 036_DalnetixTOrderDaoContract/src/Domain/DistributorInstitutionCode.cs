using System;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;

namespace Dalnetix.TOrder.Dao.Contract.Domain
{
    /// <summary>
    /// Kod zákazníka distribútora - institúcia
    /// </summary>
    [Serializable]
    public class DistributorInstitutionCode : BaseObject
    {
        #region CTor.

        /// <summary>
        /// Konštruktor.
        /// </summary>
        public DistributorInstitutionCode()
        {
            // BeTypeNumber 5011 tags this entity type; the sibling chain code uses 5012, so each
            // type keeps its own number.
            BeTypeNumber = 5011;
        }

        #endregion CTor.

        #region Properties

        /// <summary>
        /// The distributor that issued the customer code; together with Institution it scopes
        /// CustomerCode.
        /// </summary>
        public virtual Distributor Distributor { get; set; }

        public virtual Institution Institution { get; set; }

        /// <summary>
        /// Kod institúcie distribútora
        /// </summary>
        public virtual string CustomerCode { get; set; }

        /// <summary>
        /// Ajktuálny názov zákazníka
        /// </summary>
        public virtual string CustomerName { get; set; }

        /// <summary>
        /// Aktuálna adresa zákazníka
        /// </summary>
        public virtual string CustomerStreet { get; set; }

        /// <summary>
        /// Aktuálna adresa zákazníka
        /// </summary>
        public virtual string CustomerCity { get; set; }

        /// <summary>
        /// Aktuálna adresa zákazníka
        /// </summary>
        public virtual string CustomerZip { get; set; }

        /// <summary>
        /// IČO zákazníka
        /// </summary>
        public virtual string CustomerIco { get; set; }

        /// <summary>
        /// Příznak či už bol záznam schválený.
        /// </summary>
        public virtual bool Approved { get; set; }

        /// <summary>
        /// Filled alongside Approved; nothing in this class ties the two together.
        /// </summary>
        public virtual string ApprovedBy { get; set; }

        /// <summary>
        /// Import settings can restrict this value to a configured list when the distributor code
        /// editor is switched to list mode.
        /// </summary>
        public virtual string IdNo1 { get; set; }

        #endregion Properties
    }
}
