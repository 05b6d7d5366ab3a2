/*
 * Assigns a contract type to a group together with an EditFrom and EditTo pair of times.
 */
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;
using System;

namespace welvolor.dalnetix.Core.Values.Finance.Contract
{
    public class CoTypeInGroupVO : BaseVO
    {
        #region Constructors
        public CoTypeInGroupVO()
            : base()
        {
        }

        public CoTypeInGroupVO(Guid pId)
            : base(pId)
        {
        }

        #endregion

        public GroupVO Group { get; set; }
        public CoTypeVO CoType { get; set; }
        /// <summary>
        /// Both are non-nullable DateTime, so unset bounds read as DateTime.MinValue.
        /// </summary>
        public DateTime EditFrom { get; set; }
        public DateTime EditTo { get; set; }
    }
}
