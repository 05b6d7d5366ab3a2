/*
 * Records one change: an integer change kind, the column that changed with its old and new values
 * as strings, when it happened, who made it, and the product code.
 */
using System;

namespace Dalnetix.GrossToNet.Contract.Dto
{
    public class G2NHistoryDto : Core.Dto.ObjectWithIdDto
    {
        public int ChangeType { get; set; }
        public string ColumnName { get; set; }
        public string OldValue { get; set; }
        public string NewValue { get; set; }
        public DateTime Changed { get; set; }
        public string UserName { get; set; }

        public string ProductCode { get; set; }
    }
}
