/*
 * Merges a processed file's items into two module settings documents and writes the result back.
 * Each class reads the incoming fragments, wrapped by getNewData, and loads the stored document
 * with GetOldData. It appends the stored items that the file does not replace, then passes the
 * merged document to GetUpdateSql. Export returns how many merged items match no stored item
 * exactly, which counts both new and changed items.
 */
using System.Xml.Linq;
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using TelsaVio.Data.Sql;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Exporters;

internal class ToCanvasModuleSettingsExporter : BaseModuleSettingExporter
{
    public ToCanvasModuleSettingsExporter() : base("TO_CANVAS_RENRATRO")
    {
    }
    
    public override int Export(ProcessFile file)
    {
        var newData = getNewData(file);
        var currentXml = GetOldData();

        var updatedItems = newData.Descendants("item");
        // A stored item is kept only if no incoming item has the same id. updatedItems is
        // re-evaluated while pkg grows, so a second stored item whose id was already appended is
        // dropped too.
        var items = currentXml.Descendants("item").Where(e => !updatedItems.Any(y => y.Attribute("id").Value == e.Attribute("id").Value));

        var pkg = newData.Descendants("packages").First();
        foreach (var i in items)
        {
            // The element already belongs to currentXml, so Add stores a copy, and currentXml
            // stays intact for the comparison in the return value.
            pkg.Add(i);
        }
        // Ids are ordered as strings, so "10" comes before "9".
        var itemsByIdOrder = newData.Descendants("item").OrderBy(x => x.Attribute("id").Value);
        var xmlUpdatedByCurrenItems = new XDocument(
            new XElement("settings",
                new XElement("packages", itemsByIdOrder))
        );

        SqlHelper.ExecuteNonQuery(GetUpdateSql(xmlUpdatedByCurrenItems), null, timeout: 300);
        // An item counts when its whole XML text, attributes included, equals no stored item's
        // text, so resubmitting unchanged items returns 0.
        return xmlUpdatedByCurrenItems.Descendants("item").Where(x => !currentXml.Descendants("item").Any(y => y.ToString() == x.ToString())).Count();
    }

    private XDocument getNewData(ProcessFile file)
    {
        var ss = GetConnectionSync();
        var data = XDocument.Parse(SqlHelper.ExecuteScalar(@"
declare @data nvarchar(max) = '<settings><packages>' " +
            $"select @data = @data + cast(DATA_9302 as nvarchar(max)) from [{ss.InitialCatalog}].[dbo].[T9302_EXPORTRECORD] " +
        $"where ID_9301_FILE = {file.Id} " +
            $"set @data = @data + '</packages></settings>' " + 
            "select @data as DATA").ToString());
        return data;
    }
}

internal class ToCanvasVirtualWarehouseModuleSettingsExporter : BaseModuleSettingExporter
{
    public ToCanvasVirtualWarehouseModuleSettingsExporter() : base("TO_CANVAS_VIRTUAL_WAREHOUSE")
    {
    }

    public override int Export(ProcessFile file)
    {
        var newData = getNewData(file);
        var currentXml = GetOldData();

        var updatedItems = newData.Descendants("item");
        // Items are matched on the period-id, user-id and product-id triple rather than a single
        // id. The merged document keeps file order, followed by the retained stored items, without
        // re-sorting.
        var items = currentXml.Descendants("item").Where(e => !updatedItems.Any(y => y.Attribute("period-id").Value == e.Attribute("period-id").Value && y.Attribute("user-id").Value == e.Attribute("user-id").Value && y.Attribute("product-id").Value == e.Attribute("product-id").Value));

        var pkg = newData.Descendants("virtual-warehouses").First();
        foreach (var i in items)
        {
            pkg.Add(i);
        }

        SqlHelper.ExecuteNonQuery(GetUpdateSql(newData), null, timeout: 300);
        return newData.Descendants("item").Where(x => !currentXml.Descendants("item").Any(y => y.ToString() == x.ToString())).Count();
    }

    private XDocument getNewData(ProcessFile file)
    {
        var ss = GetConnectionSync();
        var data = XDocument.Parse(SqlHelper.ExecuteScalar(@"
declare @data nvarchar(max) = '<settings><virtual-warehouses>' " +
            $"select @data = @data + cast(DATA_9302 as nvarchar(max)) from [{ss.InitialCatalog}].[dbo].[T9302_EXPORTRECORD] " +
        $"where ID_9301_FILE = {file.Id} " +
            $"set @data = @data + '</virtual-warehouses></settings>' " + 
            "select @data as DATA").ToString());
        return data;
    }
}
