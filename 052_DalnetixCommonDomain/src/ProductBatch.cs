using System;
using Dalnetix.Core.Domain;
using System.Xml.Serialization;
using Dalnetix.ActivityCR.Service.Contract;


namespace Dalnetix.Common.Domain
{
    /// <summary>
    ///   ProductBatch ...
    ///   ProductBatch inherited from the 'BaseObject' type.
    /// </summary>
    [Serializable]
    public class ProductBatch : BaseObject
    {
        #region Constructors
        public ProductBatch()
        {
            BeTypeNumber = 613;
        }

        /// <summary>
        /// Chains to the parameterless constructor, so BeTypeNumber 613 is set here too.
        /// </summary>
        public ProductBatch(Guid id)
            : this()
        {
            Id = id;
        }
        #endregion

        #region Properties

        public virtual Product Product { get; set; }

        public virtual string Batch { get; set; }

        public virtual string Sapnumber { get; set; }

        /// <summary>
        /// Both dates are optional, and null means not set.
        /// </summary>
        public virtual DateTime? ExpirationDate { get; set; }

        public virtual DateTime? CheckpointDate { get; set; }

        #endregion
    }
}
