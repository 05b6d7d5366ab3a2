/*
 * Pairs two groups under the names Mastergroup and Slavegroup, stored in private backing fields.
 * Neither group property carries a synchronization attribute.
 */
using System.Diagnostics.CodeAnalysis;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.Administration
{
    [SynchronizationId("Id")]
    [RequestNameProperty("Id")]
    [EntityLocalizableKey("Batch Visibility")]
    [Serializable]
    public class BatchVisibilityVO : BEVO
    {
        #region members

        private GroupVO master;

        private GroupVO slave;

        #endregion

        #region  Properties

        public GroupVO Mastergroup
        {
            get { return this.master; }
            set { this.master = value; }
        }

        public GroupVO Slavegroup
        {
            get { return this.slave; }
            set { this.slave = value; }
        }
        #endregion

        public BatchVisibilityVO()
        {
            this.Id = Guid.NewGuid();
        }

        public BatchVisibilityVO(Guid id)
        {
            this.Id = id;
        }

        /// <summary>
        /// Both groups are assigned by reference, so the copy points at the same GroupVO instances.
        /// The Id is copied only when pCloneId is true.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            var c = new BatchVisibilityVO();

            if (pCloneId)
            {
                c.Id = this.Id;
            }

            c.Mastergroup = this.Mastergroup;

            c.Slavegroup = this.Slavegroup;

            return c;
        }
    }
}
