/*
 * Script row type that GetModificationScripts picks out by its runtime type, adding its own id.
 */
namespace Welvolor.Dalnetix.AdminTool.RPE.Data;

public class RequestItemModificationScriptRow : RequestItemScriptRow
{
    public int RequestItemModificationScriptId { get; set; }
}
