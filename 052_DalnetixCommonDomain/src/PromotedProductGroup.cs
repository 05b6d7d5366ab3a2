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
        /// Chains to the parameterless constructor, so BeTypeNumber 610 is set here too.
        /// </summary>
        public PromotedProductGroup(Guid id)
            : this()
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
