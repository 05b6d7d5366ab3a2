/*
 * Extends the inherited group model with a list of group rights and a display string. The rights
 * list is kept out of XML and JSON output and is created on first read, so Rights never returns
 * null.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Welvolor.Dalnetix.AdminTool.VO
{
    [Serializable()]
    public class GroupVO : _GroupVO
    {
        //Fields
        private List<GroupRightVO> groupRights;

        //Construers
        public GroupVO()
            : base()
        { }
        public GroupVO(Int32? Id)
            : base(Id)
        { }

        //Overrides
        public override string ToString()
        {
            // String conversion of a group shows its inherited Name, which may be null.
            return base.Name;
        }

        //Properties
        [XmlIgnore]
        [JsonIgnore]
        public List<GroupRightVO> Rights
        {
            get
            {
                // Also recreates the list after null has been assigned through the setter, so
                // callers can add rights without checking.
                if (groupRights == null) groupRights = new List<GroupRightVO>();
                return groupRights;
            }
            set
            {
                groupRights = value;
            }
        }
    }
}
