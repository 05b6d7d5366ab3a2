/*
 * Script row type that GetValidationScripts picks out by its runtime type, adding its own id and
 * an ExecuteFirst flag.
 */
namespace Welvolor.Dalnetix.AdminTool.RPE.Data;

public class RequestItemValidationScriptRow : RequestItemScriptRow
{
    private int requestItemValidationScriptId;
    public int RequestItemValidationScriptId { get { return requestItemValidationScriptId; } set { this.requestItemValidationScriptId = value; } }

    public bool ExecuteFirst { get; set; }
}
