/*
 * Links a product group to a specialization as a data-contract object and reports a fixed
 * BeTypeNumber.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    /// <summary>
    /// ProductGroup and Specialization are the DataMembers this class adds, so they are what it
    /// contributes to data-contract output.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public class ProductGroupSpecializationVO : BaseVO
    {
        public ProductGroupSpecializationVO()
        {

        }

        public ProductGroupSpecializationVO(Guid pId)
        {
            Id = pId;
        }

        /// <summary>
        /// Skupina produktov
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual ProductGroupVO ProductGroup { get; set; }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual TelsaVio.Core.Values.SpecializationVO Specialization { get; set; }

        /// <summary>
        /// Always returns 609, and the empty setter ignores writes.
        /// </summary>
        public override int BeTypeNumber
        {
            get
            {
                return 609;
            }
            set
            {
            }
        }
    }
}
