/*
 * Places a type entry in the ContractAttachment group through the Group override, and the Guid
 * constructor only presets Id.
 */
namespace TelsaVio.Core.Values.Finance.Contract {
    using System;

    using Dalnetix.Common.Service.Contract;

    public class CoAttachTypeVO : TypeVO
    {
        #region Constructor
        public CoAttachTypeVO()
        {
        }

        public CoAttachTypeVO(Guid pId)
        {
            Id = pId;
        }
        #endregion

        public override TypeGroup Group
        {
            get { return TypeVO.TypeGroup.ContractAttachment; }
        }
    }
}
