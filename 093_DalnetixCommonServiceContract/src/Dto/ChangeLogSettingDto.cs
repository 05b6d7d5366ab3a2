/*
 * Holds a single setting, a list of integer codes, which stays null until assigned.
 */
using System.Collections.Generic;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class ChangeLogSettingDto
    {
        public ChangeLogSettingDto()
        {
        }

        public List<int> DisabledBeTypeLogList { get; set; }
    }
}
