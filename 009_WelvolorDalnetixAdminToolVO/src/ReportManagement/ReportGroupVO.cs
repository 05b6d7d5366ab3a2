/*
 * Models a report group as a synchronizable business entity: a name, a detail display flag and a
 * lazily created list of ReportGroupItemVO children. The attributes mark Id as the synchronization
 * key and Name as the request name. Clone(bool) builds a fresh group and re-clones each item
 * against the copy's Id, while the ICloneable Clone keeps every field and copies only the item
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.ReportManagement
{
    [Serializable]
    [SynchronizationId("Id")]
    [RequestNameProperty("Name")]
    [EntityLocalizableKey("Report Group")]
    public class ReportGroupVO : BEVO, ICloneable
    {
        #region Instance Variables

        private List<ReportGroupItemVO> items;
        #endregion

        public ReportGroupVO()
        {
            Id = Guid.NewGuid();
        }

        public ReportGroupVO(Guid pId)
        {
            Id = pId;
        }

        [Synchronization]
        public string Name { get; set; }

        [Synchronization]
        public bool DisplayDetail { get; set; }

        [ChildSynchronization]
        public List<ReportGroupItemVO> ReportGroupItems
        {
            get
            {
                if (items == null)
                {
                    items = new List<ReportGroupItemVO>();
                }
                return items;
            }
            set
            {
                items = value;
            }
        }

        /// <summary>
        /// Liste atamalarýnýn sayýsýný refere eder.
        /// </summary>
        public int ListAssignemtCount { get; set; }

        #region Overrides

        public override AtVO Clone(bool pCloneId)
        {
            // The copy starts with a new Guid, which is replaced by the source Id only when
            // pCloneId is true. Each item is then cloned with the copy's Id, and
            // ListAssignemtCount is not carried over, so it stays 0.
            ReportGroupVO c = new ReportGroupVO();

            if (pCloneId)
            {
                c.Id = Id;
            }

            c.Name = Name;
            foreach (var i in ReportGroupItems)
            {
                c.ReportGroupItems.Add((ReportGroupItemVO)i.Clone(c.Id, pCloneId));
            }
            c.DisplayDetail = DisplayDetail;
            return c;
        }
        #endregion

        #region ICloneable Members

        public object Clone()
        {
            ReportGroupVO c = (ReportGroupVO)this.MemberwiseClone();
            // MemberwiseClone shares the list reference, so this line replaces it with a new list
            // of cloned items, and changes to the copy's list leave the original untouched.
            c.ReportGroupItems = ReportGroupItems.Select(item => (ReportGroupItemVO)item.Clone()).ToList();
            return c;
        }
        #endregion
    }
}
