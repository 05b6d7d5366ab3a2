/*
 * Links a ConfigId to an OrgUnitId with a sort order, all three marked for synchronization. The Id
 * comes from the base type and gets a new Guid on construction. The two Clone overloads work
 * together: the override keeps the current ConfigId, while the two-argument form lets a caller
 * attach the copy to another configuration.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.TerritoryManager
{
	[Serializable]
	[SynchronizationId("Id")]
	public class ATConfigOrgUnitVO : BEVO
	{
        #region Properties
        [Synchronization]
        public Guid ConfigId { get; set; }
        [Synchronization]
        public Guid OrgUnitId { get; set; }
        [Synchronization]
        public Int32 Sorder { get; set; }
  		#endregion //Properties

		#region Constructors
		public ATConfigOrgUnitVO()
		{
			this.Id = Guid.NewGuid();
		}
		#endregion //Constructors

        #region Methods
        /// <summary>
        /// pConfigId replaces the source's ConfigId, so the copy can belong to a different
        /// configuration. With pCloneId false, the copy keeps the new Guid its constructor
        /// assigned.
        /// </summary>
        public ATConfigOrgUnitVO Clone(Boolean pCloneId, Guid pConfigId)
        {
            ATConfigOrgUnitVO retval = new ATConfigOrgUnitVO();
            if (pCloneId)
            {
                retval.Id = this.Id;
            }
            retval.ConfigId = pConfigId;
            retval.OrgUnitId = this.OrgUnitId;
            retval.Sorder = this.Sorder;
            return retval;
        }
        #endregion //Methods

        #region Interface
		/// <summary>
		/// Passes the current ConfigId through, so the copy stays with the same configuration.
		/// </summary>
		public override AtVO Clone(bool pCloneId)
		{
            return this.Clone(pCloneId, this.ConfigId);
		}
        #endregion //Interface
	}
}
