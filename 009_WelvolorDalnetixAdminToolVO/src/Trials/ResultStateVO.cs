/*
 * Pairs a state string with a description string; both stay null until set.
 */
using System;
using System.Xml.Serialization;

namespace Welvolor.Dalnetix.AdminTool.VO.Trials
{
    public class ResultStateVO
    {
        public ResultStateVO() { }

        public String State { get; set; }

        public String Description { get; set; }
    }
}
