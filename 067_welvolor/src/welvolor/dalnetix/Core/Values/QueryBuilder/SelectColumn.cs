/*
 * Names one column to select, with its alias and source table.
 */
namespace welvolor.dalnetix.Core.Values.QueryBuilder
{
    public class SelectColumn
    {
        public string ColumnName { get; set; }
        public string ColumnAlias { get; set; }
        public string TableName { get; set; }
    }
}
