/*
 * Pairs an attribute name with a column index. The optional-parameter constructor defaults to null
 * and -1, and Clone copies both values into a new item.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.DataImport
{
    public class ACItem
    {
        public string AttributeName { get; set; }
        public int ColumnIndex { get; set; }

        public ACItem()
        {
        }

        public ACItem(string pAttributeName = null, int pColumnIndex = -1)
        {
            AttributeName = pAttributeName;
            ColumnIndex = pColumnIndex;
        }

        public ACItem Clone()
        {
            return new ACItem(AttributeName, ColumnIndex);
        }
    }
}
