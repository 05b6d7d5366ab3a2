/*
 * Holds one named row of the map report with its cell values as a list of strings, kept outside
 * the ReportItemVO hierarchy.
 */
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.VO.ReportGenerator
{
    public class MapReportItemVO
    {
        #region Instance Variables

        private string name;
        private List<string> values;
        #endregion


        public MapReportItemVO()
        {
        }

        #region Properties

        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        public List<string> Values
        {
            get
            {
                // Creates the list on first read, so callers can add values directly; assigning
                // null makes the next read return a new empty list.
                if (values == null)
                {
                    values = new List<string>();
                }
                return this.values;
            }
            set
            {
                this.values = value;
            }
        }

        #endregion
    }
}
