/*
 * Business entity for an event type with a group, name, key, sort order and a child list of
 * UPGroupAssignmentVO items. Assignments is created on first read, so it never returns null. Clone
 * deep-copies the list and points each copied assignment at the new event type's Id.
 */
using System;
using System.Collections.Generic;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.Events
{
    [Serializable]
    [SynchronizationId("Id")]
    [RequestNameProperty("Name")]
    [EntityLocalizableKey("Event Type")]
    public class EventTypeVO : BEVO
    {
        #region Constructors (2)

        public EventTypeVO()
        {
            Id = Guid.NewGuid();
        }

        public EventTypeVO(Guid pId)
        {
            Id = pId;
        }

        #endregion Constructors

        #region Properties (5)

        [Synchronization]
        public Guid GroupId { get; set; }

        [Synchronization]
        public string Name { get; set; }

        [Synchronization]
        public string Key { get; set; }

        [Synchronization]
        public int Sorder { get; set; }

        private List<UPGroupAssignmentVO> assignments;

        [ChildSynchronization]
        public List<UPGroupAssignmentVO> Assignments
        {
            // Setting null is allowed, but the next read replaces it with a new empty list.
            get
            {
                if (assignments == null)
                {
                    assignments = new List<UPGroupAssignmentVO>();
                }
                return assignments;
            }
            set { assignments = value; }
        }


        #endregion Properties

        #region Methods (1)

        // Public Methods (1) 

        public override AtVO Clone(bool pCloneId)
        {
            var returnValue = new EventTypeVO();
            // The Id has to be settled before the loop, because each child takes returnValue.Id as
            // its TypeId.
            if (pCloneId)
            {
                returnValue.Id = Id;
            }
            returnValue.GroupId = GroupId;
            returnValue.Name = Name;
            returnValue.Key = Key;
            returnValue.Sorder = Sorder;
            foreach (UPGroupAssignmentVO grAs in Assignments)
            {
                // E.g. with pCloneId false, a type with Id A cloned to new Id B yields assignments
                // whose TypeId is B and which each get their own new Id.
                returnValue.Assignments.Add(grAs.Clone(pCloneId, returnValue.Id));
            }
            return returnValue;

        }

        #endregion Methods
    }
}
