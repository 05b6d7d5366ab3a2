/*
 * Holds one link record with its own Id plus a GroupId and a SearchConfigId, each a Guid marked
 * for synchronization. New instances get a fresh Guid unless an Id is passed in. Clone builds a
 * separate copy that either keeps or replaces the Id.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.TerritoryManager
{
	[Serializable]
    [SynchronizationId("Id")]
    [RequestNameProperty("Id")]
    [EntityLocalizableKey("ATConfigGroup")]
	public class ATConfigGroupVO : BEVO
	{
        #region Constructors
		public ATConfigGroupVO()
		{
			this.Id = Guid.NewGuid();
		}

		public ATConfigGroupVO(Guid pId)
		{
			this.Id = pId;
		}
		#endregion //Constructors

		#region Properties
        [Synchronization]
        public Guid Id { get; set; }
        [Synchronization]
        public Guid GroupId { get; set; }
        [Synchronization]
        public Guid SearchConfigId { get; set; }
		#endregion //Properties

        #region Methods
        /// <summary>
        /// The parameterless constructor has already given retVal a new Guid. With pCloneId false
        /// the copy keeps that new Id, while both link Guids are carried over unchanged.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            ATConfigGroupVO retVal = new ATConfigGroupVO();
            if (pCloneId)
            {
                retVal.Id = this.Id;
            }
            retVal.GroupId = this.GroupId;
            retVal.SearchConfigId = this.SearchConfigId;
            return retVal;
        }
        #endregion //Methods
	}
}
