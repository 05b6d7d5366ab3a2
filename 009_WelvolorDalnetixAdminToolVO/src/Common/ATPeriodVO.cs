/*
 * Holds a period for the admin tool: its name, optional validity dates and the id of its period
 * type. A new instance gets a fresh Guid unless an Id is passed in. Clone copies these four fields
 * to a new instance and keeps the Id only when pCloneId is set.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.Common
{
    /// <summary>
    /// Period as the admin tool lists and references it: name, date range and period type.
    /// </summary>
    [Serializable]
    public class ATPeriodVO : BEVO
    {
        public ATPeriodVO()
        {
            Id = Guid.NewGuid();
        }

        public ATPeriodVO(Guid pId)
        {
            Id = pId;
        }

        public string Name { get; set; }

        public DateTime? DateValidFrom { get; set; }

        public DateTime? DateValidTo { get; set; }

        public Guid PeriodTypeId { get; set; }

        public override AtVO Clone(bool pCloneId)
        {
            ATPeriodVO clone = pCloneId ? new ATPeriodVO(Id) : new ATPeriodVO();
            clone.Name = Name;
            clone.DateValidFrom = DateValidFrom;
            clone.DateValidTo = DateValidTo;
            clone.PeriodTypeId = PeriodTypeId;
            return clone;
        }
    }
}
