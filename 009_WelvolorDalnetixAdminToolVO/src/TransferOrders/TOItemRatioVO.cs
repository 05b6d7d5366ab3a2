/*
 * A paid-to-free piece ratio whose Key text puts Paid first, e.g. Paid 3 and Free 1 give "3:1",
 * although the two-argument constructor takes Free first.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.TransferOrders
{
    [Serializable]
    public class TOItemRatioVO
    {
        public int Free { get; set; }
        public int Paid { get; set; }
        public string Key { get { return this.Paid.ToString() + ":" + this.Free.ToString(); } }

        public TOItemRatioVO(int pFree, int pPaid)
        {
            this.Free = pFree;
            this.Paid = pPaid;
        }

        public TOItemRatioVO() { }

        public TOItemRatioVO Clone()
        {
            return new TOItemRatioVO() { Free = this.Free, Paid = this.Paid };
        }
    }
}
