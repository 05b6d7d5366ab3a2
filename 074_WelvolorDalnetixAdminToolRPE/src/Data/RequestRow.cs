/*
 * Data row for one request with its audit fields, holding its item rows, plus a Collection wrapper
 * over request rows.
 */
using System;
using System.Xml;

namespace Welvolor.Dalnetix.AdminTool.RPE.Data;

public class RequestRow
{
    public int RequestId { get; set; }
    public int ChangeTypeId { get; set; }
    /// <summary>
    /// Nullable, so a request need not belong to a batch.
    /// </summary>
    public int? BatchId { get; set; }
    public object ReferenceEntityId { get; set; }
    public string DisplayName { get; set; }
    public DateTime CreateDate { get; set; }
    public string Note { get; set; }
    public XmlNode Data { get; set; }
    public int Order { get; set; }
    public DateTime ValidFrom { get; set; }
    public DateTime ValidTo { get; set; }
    public DateTime AddDate { get; set; }
    public string AddUser { get; set; }
    public DateTime ChangeDate { get; set; }
    public string ChangeUser { get; set; }
    public char Flag { get; set; }
    public int? UserId { get; set; }
    public string Type { get; set; }

    /// <summary>
    /// Created empty with no setter, so items are added to this collection rather than replacing
    /// it.
    /// </summary>
    public RequestItemRowCollection RequestItems { get; } = [];
}

public class RequestRowCollection : System.Collections.ObjectModel.Collection<RequestRow>
{
    public RequestRowCollection()
    {
    }

    /// <summary>
    /// Wraps the given list without copying, so changes to that list show through this collection.
    /// </summary>
    public RequestRowCollection(System.Collections.Generic.IList<RequestRow> list) : base(list)
    {
    }
}
