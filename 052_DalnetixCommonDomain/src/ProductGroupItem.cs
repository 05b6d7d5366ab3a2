using System;
using Dalnetix.Core.Domain;
using System.Xml.Serialization;


namespace Dalnetix.Common.Domain
{
    /// <summary>
    ///   ProductGroupItem ...
    ///   ProductGroupItem inherited from the 'BaseObject' type.
    /// </summary>
    [Serializable]
    public class ProductGroupItem : BaseObject
    {
        #region Constructors
        public ProductGroupItem()
        {
            BeTypeNumber = 608;
        }

        /// <summary>
        /// Chains to the parameterless constructor, so BeTypeNumber 608 is set here too.
        /// </summary>
        public ProductGroupItem(Guid id)
            : this()
        {
            Id = id;
        }
        #endregion

        #region Properties

        public virtual Product Product { get; set; }

        public virtual ProductGroup ProductGroup { get; set; }

        /// <summary>
        /// Non-nullable decimal, so an unset item weighs 0.
        /// </summary>
        public virtual decimal Weight { get; set; }

        #endregion
    }

}
