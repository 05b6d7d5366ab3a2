/*
 * Models a report list as a named entity with an XML format string, an optional FormatVO, and two
 * child collections: its ReportListItemVO entries and its ReportListPrivilegeVO role grants. Both
 * collections are created on first read. Clone(bool) builds a new list and re-clones every child
 * with the copy's Id. The ICloneable Clone starts from a memberwise copy and replaces the
 * collections and Format with clones, so the copy shares none of them.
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
    [EntityLocalizableKey("Report List")]
    public class ReportListVO : BEVO, ICloneable
    {
        #region Instance Variables

        private List<ReportListItemVO> items;
        private List<ReportListPrivilegeVO> privileges;

        #endregion

        public ReportListVO()
        {
            Id = Guid.NewGuid();
        }

        public ReportListVO(Guid pId)
        {
            Id = pId;
        }

        [Synchronization]
        public string Name { get; set; }

        [Synchronization]
        public string XmlFormat { get; set; }
        /// <summary>
        /// Format has no Synchronization attribute, and Clone(bool) does not copy it; only
        /// XmlFormat carries over there.
        /// </summary>
        public FormatVO Format { get; set; }

        #region Virtual Methods

        [ChildSynchronization]
        public List<ReportListItemVO> ReportListItems
        {
            get
            {
                if (items == null)
                {
                    items = new List<ReportListItemVO>();
                }
                return items;
            }
            set
            {
                items = value;
            }
        }

        [ChildSynchronization]
        public List<ReportListPrivilegeVO> Privileges
        {
            get
            {
                if (privileges == null)
                {
                    privileges = new List<ReportListPrivilegeVO>();
                }
                return privileges;
            }
            set
            {
                privileges = value;
            }
        }

        #endregion

        #region Overrides

        public override AtVO Clone(bool pCloneId)
        {
            ReportListVO c = new ReportListVO();

            if (pCloneId)
            {
                c.Id = Id;
            }

            c.Name = Name;
            // Each child receives c.Id. For example, with pCloneId false, copying a list with Id A
            // to new Id B yields items and privileges whose list id is B, each with its own new
            // Guid.
            foreach (var i in ReportListItems)
            {
                c.ReportListItems.Add(i.Clone(c.Id, pCloneId));
            }
            foreach (var o in Privileges)
            {
                c.Privileges.Add(o.Clone(c.Id, pCloneId));
            }
            c.XmlFormat = XmlFormat;
            return c;
        }

        #endregion

        #region ICloneable Members

        public object Clone()
        {
            ReportListVO c = (ReportListVO)this.MemberwiseClone();
            if (Format != null)
            {
                c.Format = (FormatVO)Format.Clone();
            }
            // Select plus ToList builds new lists, so adding or removing children on the copy does
            // not affect the original.
            c.ReportListItems = ReportListItems.Select(item => (ReportListItemVO)item.Clone()).ToList();
            c.Privileges = Privileges.Select(item => (ReportListPrivilegeVO)item.Clone()).ToList();
            return c;
        }
        #endregion
    }
}
