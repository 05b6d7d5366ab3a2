namespace TelsaVio.Core.Values.Finance.Contract {
    using System;

    using Dalnetix.Common.Service.Contract;

    /// <summary>
    /// Type entry in the group of types that say what an entry amount is for.
    /// </summary>
    public class CoEntryAmountForVO : TypeVO
    {
        #region Constructor
        public CoEntryAmountForVO()
        {
        }

        public CoEntryAmountForVO(Guid pId)
        {
            Id = pId;
        }
        #endregion
        
        /// <summary>
        /// The fixed group decides which type list this entry sits in.
        /// </summary>
        public override TypeGroup Group
        {
            get { return TypeVO.TypeGroup.CoEntryAmountForType; }
        }
    }
}
