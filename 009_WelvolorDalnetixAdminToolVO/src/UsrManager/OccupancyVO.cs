/*
 * Represents a named occupancy that owns a list of OccupancyAssignmentVO children. Clone copies
 * the Name and then clones every assignment with the same pCloneId. The result is a copy that
 * shares no list or assignment objects with the source.
 */
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using System;
using System.Collections.Generic;
namespace Welvolor.Dalnetix.AdminTool.VO.UsrManager
{
    [Serializable]
    [SynchronizationIdAttribute("Id")]
    [RequestNameProperty("Name")]
    [EntityLocalizableKey("Occupancy")]
    public class OccupancyVO : BEVO
    {
        /// <summary>
        /// Backing field for Assignments; it stays null until the getter first runs or the setter
        /// assigns it.
        /// </summary>
        private List<OccupancyAssignmentVO> assignments;
        public OccupancyVO()
        {
            Id = Guid.NewGuid();
        }
        public OccupancyVO(Guid pId)
        {
            Id = pId;
        }
        [SynchronizationAttribute]
        public string Name { get; set; }
        [ChildSynchronizationAttribute]
        public List<OccupancyAssignmentVO> Assignments
        {
            get
            {
                // Creates the list on first read, so the getter never returns null, even after the
                // setter was given null.
                if (assignments == null)
                {
                    assignments = new List<OccupancyAssignmentVO>();
                }
                return assignments;
            }
            set
            {
                assignments = value;
            }
        }
        public override AtVO Clone(bool pCloneId)
        {
            OccupancyVO loClone = new OccupancyVO();
            if (pCloneId)
            {
                loClone.Id = Id;
            }
            loClone.Name = this.Name;
            foreach (OccupancyAssignmentVO loOccupancyAssignment in Assignments)
            {
                // Each cloned assignment keeps the source assignment's OccupancyId; Clone does not
                // reset it to the copy's Id, even when pCloneId is false.
                loClone.Assignments.Add((OccupancyAssignmentVO)loOccupancyAssignment.Clone(pCloneId));
            }
            return loClone;
        }
    }
}
