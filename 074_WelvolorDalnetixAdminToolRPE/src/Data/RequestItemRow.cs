/*
 * Data row for one item of a request, plus a Collection wrapper over such rows.
 */
using System;
using System.Xml;

namespace Welvolor.Dalnetix.AdminTool.RPE.Data;

public class RequestItemRow
{
    public int RequestItemId { get; set; }
    public int RequestId { get; set; }
    public int ChangeTypeId { get; set; }
    public int SqlEntityId { get; set; }
    /// <summary>
    /// Typed as object, so the id value can be of any kind.
    /// </summary>
    public object ReferenceEntityId { get; set; }
    public XmlNode Data { get; set; }
    public int Order { get; set; }

    public Type ObjectType { get; set; }
    public object Object { get; set; }
    public string DataVersion { get; set; }

}

public class RequestItemRowCollection : System.Collections.ObjectModel.Collection<RequestItemRow>
{
    public RequestItemRowCollection()
    {
    }

    /// <summary>
    /// Collection&lt;T&gt; wraps the given list instead of copying it, so later changes to that
    /// list show through this collection.
    /// </summary>
    public RequestItemRowCollection(System.Collections.Generic.IList<RequestItemRow> list) : base(list)
    {
    }
}
