/*
 * Plain row of settable properties: two ids plus the AppName, SqlName and SqlType strings, with no
 * logic.
 */
namespace Welvolor.Dalnetix.AdminTool.RPE.Data
{
    public class SqlEntityParamMappingRow
    {
        public int SqlEntityParamMappingId { get; set; }
        public int SqlEntityId { get; set; }
        public string AppName { get; set; }
        public string SqlName { get; set; }
        public string SqlType { get; set; }
    }
}
