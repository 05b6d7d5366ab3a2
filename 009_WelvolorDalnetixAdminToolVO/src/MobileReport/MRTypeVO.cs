/*
 * Plain name, key and Id for one mobile report type, with no logic.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.MobileReport
{
    public class MRTypeVO
    {
        public string Name { get; set; }

        public string Key { get; set; }

        public Guid Id { get; set; }
    }
}
