/*
 * Holds parent and child links between geographic units, keyed by the link's Id. It finds the
 * children of a parent and the parent of a child by scanning the whole Data list each time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.EnumerationTables;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class GeoUnitsTree : ObjectWithIdEnumerationTable<GeoUnitsTree, GeoUnitTreeDto>
    {
        public static GeoUnitTreeDto EmptyValue = new GeoUnitTreeDto
        {
            Id = System.Guid.Empty
        };

        protected override string GetMemberKey(GeoUnitTreeDto member)
        {
            return member.Id.ToString();
        }

        public  List<GeoUnitTreeDto> FindForParent(Guid? parentId)
        {
            // A non-null parentId returns the entries whose Parent has that Id. A null parentId
            // returns the entries with no Parent, that is, the roots.
            if (parentId != null)
            {
                return Data.Where(p => p.Parent != null && p.Parent.Id == (Guid)parentId).ToList();
            }
            return Data.Where(p => p.Parent == null).ToList();
        }
        /// <summary>
        /// najde v datech, ve které jednotce je dítě childId a vrátí její rodiče.
        /// </summary>
        public GeoUnitDto GetParent(Guid? childId)
        {
            if (childId == null)
            {
                return null;
            }
            // Returns null when no entry has this Child, and also returns the Parent of the first
            // match.
            return Data.FirstOrDefault(p => p.Child.Id == childId)?.Parent;
        }
    }
}
