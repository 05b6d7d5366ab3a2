/*
 * Base value object for an object read from a database during data import. It holds an Id, a
 * display name, a string dictionary of extra data, and a list of child hierarchy objects that is
 * created on first access. Data flattens the dictionary for display, and Clone copies the object
 * together with its children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.DataImport
{

    public class DBObjectVO : AtVO
    {
        private List<DBHierarchyObjectVO> objects;

        public DBObjectVO()
        {

        }


        public DBObjectVO(Guid pId)
        {
            Id = pId;
        }

        public DBObjectVO(Guid pId, string pName)
        {
            Id = pId;
            DisplayName = pName;
        }

        public Guid Id { get; set; }

        public string DisplayName { get; set; }
        public string Data
        {
            get
            {
                // Builds "key=value" pairs joined by ", ", and skips the separator while the
                // accumulated text is still empty. For entries a=1 and b=2 this yields "a=1, b=2",
                // in the dictionary's enumeration order; an empty dictionary yields an empty
                // string.
                return DataDictionary.Count > 0 ?
                    DataDictionary.Aggregate(string.Empty, (current, next) => string.Format("{0}{1}{2}", current, string.IsNullOrEmpty(current) ? string.Empty : ", ", next.Key + "=" + next.Value)) : string.Empty;
            }
        }

        public Dictionary<string, string> DataDictionary { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// Each access returns a new instance with an empty display name and a Guid.Empty Id.
        /// </summary>
        public static DBObjectVO Dummy
        {
            get
            {
                return new DBObjectVO { DisplayName = string.Empty };
            }
        }

        /// <summary>
        /// Each access returns a new instance named "All" with a Guid.Empty Id, so two reads are
        /// never the same object.
        /// </summary>
        public static DBObjectVO All
        {
            get
            {
                return new DBObjectVO() { DisplayName = "All" };
            }
        }

        /// <summary>
        /// Created empty on first read, so callers can add children without a null check.
        /// </summary>
        public List<DBHierarchyObjectVO> Objects
        {
            get
            {
                if (objects == null)
                {
                    objects = new List<DBHierarchyObjectVO>();
                }
                return objects;
            }
            set
            {
                objects = value;
            }
        }
        /// <summary>
        /// The clone shares DataDictionary with the source, while each child is cloned through its
        /// own Clone using the same pCloneId flag.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            DBObjectVO clonedObject = new DBObjectVO();
            if (pCloneId)
            {
                clonedObject.Id = Id;
            }
            clonedObject.DisplayName = DisplayName;
            clonedObject.DataDictionary = DataDictionary;
            foreach (DBHierarchyObjectVO dBObjectVO in Objects)
            {
                clonedObject.Objects.Add((DBHierarchyObjectVO) dBObjectVO.Clone(pCloneId));
            }
            return clonedObject;
        }
    }
}
