/*
 * Holds a profile value string and an integer InstitutionVDL over an optional window whose ends
 * are both nullable.
 */
using System;

namespace Dalnetix.GrossToNet.Contract.Dto
{
    public class ProfileHistoryVDLDto
    {
        public DateTime? ValidFrom { get; set; }
        public DateTime? ValidTo { get; set; }
        public string ProfileValue { get; set; }
        public int InstitutionVDL { get; set; }

    }
}
