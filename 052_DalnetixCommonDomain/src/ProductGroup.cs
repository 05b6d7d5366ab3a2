using System;
using Dalnetix.Core.Domain;
using System.Collections.Generic;
using System.Xml.Serialization;
using Dalnetix.ActivityCR.Service.Contract;


namespace Dalnetix.Common.Domain
{
    /// <summary>
    ///   ProductGroup is a table for eriditp entities which contains list of products.
    ///   ProductGroup inherited from the 'BaseObject' type.
    /// </summary>
    [Serializable]
    public class ProductGroup : BaseObject
    {
        #region Constructors
        public ProductGroup()
        {
            BeTypeNumber = 607;
        }

        /// <summary>
        /// Chains to the parameterless constructor, so BeTypeNumber 607 is set here too.
        /// </summary>
        public ProductGroup(Guid id)
            : this()
        {
            Id = id;
        }
        #endregion

        #region Properties

        public virtual string Name { get; set; }

        public virtual string Description { get; set; }

        public virtual CostCenter CostCenter { get; set; }

        public virtual DramerexType ProductGroupType { get; set; }

        /// <summary>
        /// Null until assigned; no constructor creates it.
        /// </summary>
        public virtual IList<ProductGroupItem> ProductGroupItems { get; set; }

        #endregion
    }

}
