/*
 * Wraps a profile group so that its items and subgroups can be shown as config fields, keyed as
 * DF_ plus the upper-cased Id.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO.ProfilesEditor;

namespace Welvolor.Dalnetix.AdminTool.VO.TerritoryManager
{
    public class DFFieldGroupVO : DFGroupVO
    {
        public DFFieldGroupVO()
        {
        }

        public string FieldKey
        {
            get
            {
                return "DF_" + this.Id.ToString().ToUpper();
            }
        }

        /// <summary>
        /// Copies Id, Name, ParentGroupName and the child collections from the profile group.
        /// </summary>
        public static DFFieldGroupVO Create(DFGroupVO pProfileGroup)
        {
            return new DFFieldGroupVO() {
                Id = pProfileGroup.Id,
                Name = pProfileGroup.Name,
                ParentGroupName = pProfileGroup.ParentGroupName,
                ChildGroups = pProfileGroup.ChildGroups,
                ChildItems = pProfileGroup.ChildItems
            };
        }

        public System.Collections.Generic.List<DFFieldVO> Fields
        {
            get
            {
                System.Collections.Generic.List<DFFieldVO> list =
                    new System.Collections.Generic.List<DFFieldVO>();
                // Builds a new list on every read by wrapping each child item through
                // DFFieldVO.Create, so edits to the returned list do not reach ChildItems.
                foreach (DFItemVO item in this.ChildItems)
                {
                    list.Add(DFFieldVO.Create(item));
                }
                return list;
            }
        }

        public System.Collections.Generic.List<DFFieldGroupVO> ChildGrps
        {
            get
            {
                System.Collections.Generic.List<DFFieldGroupVO> list =
                    new System.Collections.Generic.List<DFFieldGroupVO>();
                // Wraps only the direct subgroups; deeper levels are wrapped when their own
                // ChildGrps is read.
                foreach (DFGroupVO item in this.ChildGroups)
                {
                    list.Add(DFFieldGroupVO.Create(item));
                }
                return list;
            }
        }
    }
}
