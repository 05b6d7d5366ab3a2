/*
 * Holds one sort setting: a column key, its direction, and whether that column groups rows.
 */
namespace welvolor.dalnetix.Client.Win.App.Controls.Finance
{
    class SortColumn
    {
        public string key;
        public bool descending;
        public bool isGroupByColumn;

        public SortColumn(string pKey, bool pDescending, bool pIsGroupByColumn)
        {
            key = pKey;
            descending = pDescending;
            isGroupByColumn = pIsGroupByColumn;
        }
    }
}
