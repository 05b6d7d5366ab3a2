using System;
using Dalnetix.Core.Domain;
using System.Xml.Serialization;


namespace Dalnetix.Common.Domain
{
    /// <summary>
    ///   PromotedProductGroup is a table for eriditp entities which represents the promotion of products.
    ///   PromotedProductGroup inherited from the 'BaseObject' type.
    /// </summary>
    [Serializable]
    public class PromotedProductGroup : BaseObject
    {
        #region Constructors

        public PromotedProductGroup()
        {
            BeTypeNumber = 610;
        }
        /// <summary>
        /// Sets only Id; 610 is not applied.
        /// </summary>
        public PromotedProductGroup(Guid id)
        {
            Id = id;
        }
        #endregion

        #region Properties

        public virtual ProductGroup ProductGroup { get; set; }

        public virtual OrgUnit OrgUnit { get; set; }

        /// <summary>
        /// Promotes one group in one org unit for one period.
        /// </summary>
        public virtual Period Period { get; set; }
        #endregion
    }
}
