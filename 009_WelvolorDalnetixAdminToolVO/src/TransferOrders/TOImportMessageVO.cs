/*
 * Result of a transfer-order import: an Added count starting at zero and a template list that is
 * empty on construction.
 */
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.VO.TransferOrders
{
    public class TOImportMessageVO
    {
        public TOImportMessageVO()
        {
            this.Added = 0;
            this.LockedTemplates = new List<TOTemplateVO>();
        }


        public int Added { get; set; }

        public List<TOTemplateVO> LockedTemplates { get; set; }
    }
}
