/*
 * Holds one record tying a UserId to a SearchConfigId under its own Id, each a Guid marked for
 * synchronization. The parameterless constructor assigns a new Guid and the other constructor
 * takes the one given. Clone reuses the Id only when pCloneId is true.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.TerritoryManager
{
	[Serializable]
    [SynchronizationId("Id")]
    [RequestNameProperty("Id")]
    [EntityLocalizableKey("ATConfigUser")]
	public class ATConfigUserVO : BEVO
	{
        #region Constructors
		public ATConfigUserVO()
		{
			this.Id = Guid.NewGuid();
		}

		public ATConfigUserVO(Guid pId)
		{
			this.Id = pId;
		}
		#endregion //Constructors

		#region Properties
        [Synchronization]
        public Guid Id { get; set; }
        [Synchronization]
        public Guid UserId { get; set; }
        [Synchronization]
        public Guid SearchConfigId { get; set; }
		#endregion //Properties

        #region Methods
        /// <summary>
        /// retVal already carries a new Guid from its constructor. A copy made with pCloneId false
        /// can therefore sit beside the source without sharing its Id.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            ATConfigUserVO retVal = new ATConfigUserVO();
            if (pCloneId)
            {
                retVal.Id = this.Id;
            }
            retVal.UserId = this.UserId;
            retVal.SearchConfigId = this.SearchConfigId;
            return retVal;
        }
        #endregion //Methods
	}
}
