/*
 * Marks whether a processed record is created, updated or deleted.
 */
namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers
{
    public enum RecordType
    {
           Create = 0
            ,Update = 1
            ,Delete = 2
    }
}
