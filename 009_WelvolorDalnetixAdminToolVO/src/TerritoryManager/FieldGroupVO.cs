/*
 * Builds a territory-management field group from a search-configuration group, copying its key,
 * caption and description and converting its fields one by one through FieldVO.Create.
 */
using System.Collections.Generic;
using welvolor.dalnetix.Core.Values.SearchConfig;
using System.Linq;

namespace Welvolor.Dalnetix.AdminTool.VO.TerritoryManager
{
    public class FieldGroupVO
    {
        private List<FieldVO> _fields;

        public FieldGroupVO()
        {
        }

        public string Key { get; set; }
        public string Caption { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Created empty on first read, so a group built without fields still returns an empty
        /// list.
        /// </summary>
        public List<FieldVO> Fields
        {
            get
            {
                if (_fields == null)
                {
                    _fields = new List<FieldVO>();
                }
                return _fields;
            }
            set { _fields = value; }
        }

        public static FieldGroupVO Create(SearchConfigGroupVO groupVo)
        {
            var field = new FieldGroupVO
                        {
                            Caption = groupVo.Caption,
                            Description = groupVo.Description,
                            Key = groupVo.Key
                        };
            // Fields are mapped only when the source reports HasFields; otherwise the list stays
            // unset and reads as empty.
            if (groupVo.HasFields)
            {
                field.Fields = groupVo.Fields.Select(FieldVO.Create).ToList();
            }
            return field;
        }
    }
}
