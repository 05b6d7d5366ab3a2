/*
 * Serializable history row recording one DramerexType state of a ToInstance with an optional date.
 * ToInstance keeps these rows in its InstanceStates list, which starts empty.
 */
using System;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;

namespace Dalnetix.TOrder.Dao.Contract.Domain
{
    [Serializable]
    public class ToInstanceState : BaseObject
    {
        #region CTor.

        /// <summary>
        /// CTor.
        /// </summary>
        public ToInstanceState()
        {
            BeTypeNumber = 654;
        }

        #endregion CTor.

        #region Properties

        public virtual DateTime? Date { get; set; }

        public virtual ToInstance ToInstance { get; set; }

        public virtual DramerexType State { get; set; }

        #endregion Properties
    }
}
