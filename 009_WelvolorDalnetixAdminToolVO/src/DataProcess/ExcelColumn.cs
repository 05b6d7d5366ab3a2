/*
 * Describes a spreadsheet column: its name, a mandatory flag, an example value and a list of
 * helper values.
 */
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.VO.DataProcess
{
    public class ExcelColumn
    {
        private string _example;

        public string ColumnName { get; set; }
        public bool IsMandatory { get; set; }
        public string Example
        {
            // With no example set, the first helper value is stored and returned, e.g. ["A","B"]
            // gives "A". With a null or empty list it stays null.
            get => _example ??= ( ValuesHelper?.Count > 0 ? ValuesHelper[0] : _example );
            set { _example = value; }
        }
        public IList<string> ValuesHelper { get; set; }
    }
}
