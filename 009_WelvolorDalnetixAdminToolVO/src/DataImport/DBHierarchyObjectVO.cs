/*
 * Represents a database object that sits under a parent object named by ParentId, and turns a flat
 * list of such objects into trees by adding each one to its parent's Objects list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.DataImport
{
    public class DBHierarchyObjectVO : DBObjectVO
    {
        public Guid ParentId { get; set; }
        public string Type { get; set; }

        /// <summary>
        /// Id is copied only when pCloneId is true; otherwise the clone keeps Guid.Empty. The clone
        /// shares the same DataDictionary instance with this object.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            DBHierarchyObjectVO clonedObject = new DBHierarchyObjectVO();
            if (pCloneId)
            {
                clonedObject.Id = Id;
            }
            clonedObject.DisplayName = DisplayName;
            clonedObject.ParentId = ParentId;
            clonedObject.Type = Type;
            clonedObject.DataDictionary = DataDictionary;
            return clonedObject;
        }

        /// <summary>
        /// Returns only the plain DBObjectVO entries. Each hierarchy entry is added to the Objects
        /// of the first input object whose Id equals its ParentId, and is left out entirely if none
        /// matches. The lookup scans the whole input, so hierarchy entries can nest under one
        /// another. Input objects are changed in place, so a second call adds each child again.
        /// </summary>
        public static List<DBObjectVO> Hierarchize(List<DBObjectVO> objects)
        {
            var newObjects = new List<DBObjectVO>();
            foreach (var obj in objects)
            {
                if (obj is DBHierarchyObjectVO)
                {
                    var parentObject = objects.FirstOrDefault(o => o.Id == ((DBHierarchyObjectVO)obj).ParentId);
                    if (parentObject != null)
                    {
                        parentObject.Objects.Add((DBHierarchyObjectVO)obj);
                    }
                }
                else
                {
                    newObjects.Add(obj);
                }
            }
            return newObjects;
        }
    }
}
