/*
 * Pairs an ATConfigItemVO.ItemType value with a display name. The parameterless constructor leaves
 * Key at the enum's first value, None, and leaves Name null.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.TerritoryManager
{
    public class ATConfigItemTypeVO
    {
        #region Properties
        public ATConfigItemVO.ItemType Key { get; set; }
        public String Name { get; set; }
        #endregion // Properties

        #region Construction
        public ATConfigItemTypeVO()
            : base()
        { 
        }
        public ATConfigItemTypeVO(ATConfigItemVO.ItemType pKey, String pName)
            : base()
        {
            this.Key = pKey;
            this.Name = pName;
        }
        #endregion // Construction
    }
}
