/*
 * Base data row for a script generated for a request item, plus a collection that can hold both
 * modification and validation script rows.
 */
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.RPE.Data;

public class RequestItemScriptRow
{
    public int RequestItemId { get; set; }
    public int TemplateId { get; set; }
    public string Script { get; set; }
    public string Result { get; set; }
    public int Order { get; set; }
    public int SecondaryOrder { get; set; }
}

public class RequestItemScriptRowCollection : System.Collections.ObjectModel.Collection<RequestItemScriptRow>
{
    public RequestItemScriptRowCollection()
    {
    }

    public RequestItemScriptRowCollection(IList<RequestItemScriptRow> list) : base(list)
    {
    }

    /// <summary>
    /// Filters by runtime type and yields lazily, so the check runs during enumeration. Rows of the
    /// plain base type appear in neither this result nor GetValidationScripts.
    /// </summary>
    public IEnumerable<RequestItemScriptRow> GetModificationScripts()
    {
        foreach (var item in this)
        {
            if (item is RequestItemModificationScriptRow)
            {
                yield return item;
            }
        }
    }

    public IEnumerable<RequestItemScriptRow> GetValidationScripts()
    {
        foreach (var item in this)
        {
            if (item is RequestItemValidationScriptRow)
            {
                yield return item;
            }
        }
    }
}
