/*
 * Plain data row holding an element's id, name, object type and an integer sort order.
 */
namespace Welvolor.Dalnetix.AdminTool.RPE.Data
{
    public class AppEntityElementRow
    {
        public int AppEntityElementId { get; set; }
        public string Name { get; set; }
        public string ObjectType { get; set; }
        public int Order { get; set; }
    }
}
