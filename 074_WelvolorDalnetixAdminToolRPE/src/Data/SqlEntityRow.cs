/*
 * Plain data row; the two constants give the DataVersion values defined here, ORIGINAL and
 * MODIFIED.
 */
namespace Welvolor.Dalnetix.AdminTool.RPE.Data
{
    public class SqlEntityRow
    {
        public const string DataVersionOriginal = "ORIGINAL";
        public const string DataVersionModified = "MODIFIED";

        public int SqlEntityId { get; set; }
        public int AppEntityElementId { get; set; }
        public int ChangeTypeId { get; set; }
        public string DataVersion { get; set; }
    }
}
