/*
 * Imports IMS sales rows from an Excel sheet whose header is on row 3. ValidateStructure checks
 * the nine header cells and exports the sheet from that row into _data. ParseSource reads _data,
 * so ValidateStructure must run first, while ExportImsRows loads the sheet itself if _data is
 * still null. ReadRow maps each row to RawData by column position.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Syncfusion.XlsIO;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers;

public class PromedcsSkImsProvider : BaseImsProvider
{
    private readonly string[] _header = new[] {"TERRITORY","BRICK","MINIBRICK","ATC4","Product","Product Pack","Relative Month","UNITS","VALUES"};
    DataTable _data;

    public override void ValidateStructure()
    {
        var sheet = ExcelUtil.OpenSheet(LocalFile);

        for (int i = 0; i < _header.Length; ++i)
        {
            if (sheet[3, i + 1].Text != _header[i])
            {
                throw new InvalidImportFileException("Expected header '{0}' on 3rd row not found", string.Join(";", _header));
            }
        }

        // The range starts at the header row, which supplies the column names, and spans nine
        // columns down to sheet.Rows.Length.
        _data = sheet.ExportDataTable(sheet[3, 1, sheet.Rows.Length, _header.Length], ExcelExportDataTableOptions.ColumnNames);
    }

    protected override IEnumerable<RawData> ExportImsRows()
    {
        if (_data == null)
        {
            var sheet = ExcelUtil.OpenSheet(LocalFile);
            _data = sheet.ExportDataTable(sheet[3, 1, sheet.Rows.Length, _header.Length], ExcelExportDataTableOptions.ColumnNames);
        }

        foreach (DataRow row in _data.Rows)
        {
            var raw = ReadRow(row);
            raw.MiniBrickId = _minibricks.First(m => m.Key == raw.Minibrick).Value;
            raw.PackId = _packs.First(p => p.Key == raw.UniquePackKey).Value;
            ++_imsRowCount;
            yield return raw;
        }
    }

    protected override IEnumerable<RawData> ParseSource()
    {
        foreach (DataRow row in _data.Rows)
        {
            yield return ReadRow(row);
        }
    }

    /// <summary>
    /// Column 0, TERRITORY, is not read. Month text must be yyyy/MM, and VALUES is parsed with the
    /// current culture's decimal separator.
    /// </summary>
    static RawData ReadRow(DataRow row)
    {
        return new RawData
        {
            Atc4 = (string) row[3],
            Product = (string) row[4],
            Pack = (string) row[5],
            Brick = (string) row[1],
            Minibrick = (string) row[2],
            Month = DateTime.ParseExact((string)row[6], "yyyy/MM", System.Globalization.CultureInfo.InvariantCulture),
            Units = int.Parse((string)row[7]),
            Value = decimal.Parse((string)row[8]),
        };
    }
}
