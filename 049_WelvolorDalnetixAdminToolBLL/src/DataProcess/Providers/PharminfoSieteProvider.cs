/*
 * Updates two dynamic-field profiles, SIETE from the network column and ZDRUŽENIA from the
 * membership columns, for institutions matched by PZS code from a one-sheet Excel file.
 * ValidateStructure must run first: it takes an optional validity date from cell A1, loads the
 * sheet into _data and checks the required columns. Read then trims _data, looks up both profiles
 * and their current values, and yields only item values that are new or changed. Convert stamps
 * audit fields on each item and wraps it as an insert or an update.
 */
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using Welvolor.SalesDataProcessor.Providers.Utils;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;
using Serilog;
using Syncfusion.XlsIO;
using System;
using System.Collections.Generic;
using System.Configuration.Provider;
using System.Data;
using System.Linq;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers;

/// <summary>
/// Data Processing Provider, který načítá data z PharmInfo souboru. Obsahuje přiřazování sítí a ZDRUŽENÍ lékáren z jejich IČPZ.
/// </summary>
public class PharminfoSieteProvider : BaseFileInputProvider
{
    private static readonly ILogger Log = Serilog.Log.ForContext<PharminfoSieteProvider>();

    /// <summary>
    /// Holds the code matched against the IdNo2 of institutions.
    /// </summary>
    private const string PzsColumn = "PhKpzs";
    private const string NetworkColumn = "PhNetwork";
    /// <summary>
    /// A column ending in this suffix flags membership in one association, and its prefix is the
    /// association code, e.g. DRL_IsMember.
    /// </summary>
    private const string MemberColumnSuffix = "_IsMember";
    private const string SieteProfileName = "SIETE";
    private const string ZdruzeniaProfileName = "ZDRUŽENIA";

    private static readonly string[] RequiredColumns = new string[]
    {
        PzsColumn,
        NetworkColumn,
    };

    /// <summary>
    /// Maps association codes to stored names. Membership columns whose prefix is not listed here
    /// are ignored.
    /// </summary>
    private static readonly Dictionary<string, string> ZdruzeniaNames = new Dictionary<string, string>()
    {
        { "DRL", "DRUŽSTVO LEKÁRNÍ" },
        { "MOL", "MOJA LEKÁREŇ" },
        { "PAR", "PARTNER" },
        { "PLL", "PLUS LEKÁREŇ" },
        { "SOS", "SOS LEKÁREŇ" },
        { "VAL", "VAŠA LEKÁREŇ" },
    };

    /// <summary>
    /// Both are set by ValidateStructure and read by Read; _validFrom stays DateTime.MinValue when
    /// A1 holds no date.
    /// </summary>
    private DateTime _validFrom;
    private DataTable _data;

    /// <summary>
    /// Sbírání dat ze zdrojových systémů.
    /// Pro Excelové zdroje není potřeba implementovat (stačí abstraktní metoda Read).
    /// </summary>
    public override void GatherData()
    {
        // Nepoužito, všechny potřebné informace jsou v Excelové tabulce
    }

    /// <summary>
    /// Převede načtený záznam na nový záznam pro import.
    /// Typicky jde o přečtení načteného záznamu ze <see cref="Read"/>.
    /// </summary>
    /// <param name="record">Původní záznam</param>
    /// <returns>Nový záznam</returns>
    public override ExportRecord Convert(object record)
    {
        // The direct cast throws for anything other than an ItemValue, which is the only type Read
        // yields. IsNew decides between Insert and Update.
        var itemValue = (DynFldItemVO.ItemValue)record;
        itemValue.CreatedDate = DateTime.Now;
        itemValue.CreatedUser = nameof(PharminfoSieteProvider);
        itemValue.ChangedDate = DateTime.Now;
        itemValue.ChangedUser = nameof(PharminfoSieteProvider);
        itemValue.Flag = "A";
        itemValue.Origin = BaseVO.ObjectOrigin.External;

        return new ExportRecord<DynFldItemVO.ItemValue>
        {
            Object = itemValue,
            DalnetixId = itemValue.Id,
            BeType = BussinessEntity.InsDynFldItemValue,
            ProcessFileId = LocalFileId,
            Status = itemValue.IsNew ? RecordStatus.Insert : RecordStatus.Update,
        };
    }

    /// <summary>
    /// Data jsou již načtena v validaci v objektu <see cref="DataTable"/>.
    /// Jde o staromódní postup, ale více efektivní, než numerického přístupu ke sloupecům v každém řádku.
    /// </summary>
    /// <returns>Řádky ze zdrojových dat</returns>
    public override IEnumerable<object> Read()
    {
        // ToList copies the column list so columns can be removed during the loop. Only the PZS,
        // network and _IsMember columns remain.
        foreach (var column in _data.Columns.OfType<DataColumn>().ToList())
        {
            if (!RequiredColumns.Contains(column.ColumnName) && !column.ColumnName.EndsWith(MemberColumnSuffix))
            {
                _data.Columns.Remove(column);
            }
        }

        // Profiles are matched by display name, ignoring case. Each of the two names must match
        // exactly one profile, otherwise a ProviderException is thrown.
        var dynFldProfiles = DynFldItemBO.ListAll().Where(p => SieteProfileName.Equals(p.DisplayName, StringComparison.CurrentCultureIgnoreCase)
                                                            || ZdruzeniaProfileName.Equals(p.DisplayName, StringComparison.CurrentCultureIgnoreCase)).ToList();
        if (dynFldProfiles.Count(p => SieteProfileName.Equals(p.DisplayName, StringComparison.CurrentCultureIgnoreCase)) > 1)
        {
            throw new ProviderException("Nelze jednoznačně podle názvu určit profil: " + SieteProfileName);
        }
        var sieteItemIe = dynFldProfiles.FirstOrDefault(p => SieteProfileName.Equals(p.DisplayName, StringComparison.CurrentCultureIgnoreCase))?.Id ?? Guid.Empty;
        if (sieteItemIe == Guid.Empty)
        {
            throw new ProviderException("Neexistuje profil s názvem: " + SieteProfileName);
        }

        if (dynFldProfiles.Count(p => ZdruzeniaProfileName.Equals(p.DisplayName, StringComparison.CurrentCultureIgnoreCase)) > 1)
        {
            throw new ProviderException("Nelze jednoznačně podle názvu určit profil: " + ZdruzeniaProfileName);
        }
        var zdruzeniaItemId = dynFldProfiles.FirstOrDefault(p => ZdruzeniaProfileName.Equals(p.DisplayName, StringComparison.CurrentCultureIgnoreCase))?.Id ?? Guid.Empty;
        if (zdruzeniaItemId == Guid.Empty)
        {
            throw new ProviderException("Neexistuje profil s názvem: " + ZdruzeniaProfileName);
        }

        // Several institutions can share one PZS code, so each code maps to a list of IDs.
        // ToDictionary on OwnerId throws if an institution has more than one existing value in a
        // profile.
        var institutions = InstitutionBO.ListWithAddresses().Where(i => i.IdNo2 != null).GroupBy(i => i.IdNo2).ToDictionary(g => g.Key, g => g.Select(i => i.Id).ToList());
        var sieteValues = DynFldItemBO.ListValues(new DynFldItemVO(sieteItemIe)).ToDictionary(v => v.OwnerId, v => v);
        var zdruzeniaValues = DynFldItemBO.ListValues(new DynFldItemVO(zdruzeniaItemId)).ToDictionary(v => v.OwnerId, v => v);

        foreach (DataRow row in _data.Rows)
        {
            var pzs = (string)row[PzsColumn];
            if (!institutions.ContainsKey(pzs))
            {
                Log.Debug("PZS kod '{0} nepřiřazen žádné instituci", pzs);
            }
            else
            {
                var network = (string)row[NetworkColumn];
                // This marker text means no network. The resulting null clears an existing network
                // value, or means no value is created.
                if (network == "-- nie je súčasťou siete lekárni --")
                {
                    network = null;
                }
                var zdruzenia = BuildZdruzeniaValue(row);

                // Each institution with this code gets up to two values, one per profile, and only
                // where CheckValue finds a change.
                foreach (var instId in institutions[pzs])
                {
                    var iv = CheckValue(sieteValues, sieteItemIe, instId, network, _validFrom);
                    if (iv != null)
                    {
                        yield return iv;
                    }
                    iv = CheckValue(zdruzeniaValues, zdruzeniaItemId, instId, zdruzenia, _validFrom);
                    if (iv != null)
                    {
                        yield return iv;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Validace struktury zdrojového souboru před exportem.
    /// V případě neshody by měla být vyhozena výjimka s konkrétním obsahem, co je špatně.
    /// </summary>
    public override void ValidateStructure()
    {
        var sheet = ExcelUtil.OpenSheet(LocalFile);
        // A date in A1, either a date cell or text that parses as one, becomes the validity date,
        // and its row is deleted so the header row comes first. Otherwise the sheet is read
        // unchanged with MinValue.
        if (sheet.Range[1, 1].HasDateTime)
        {
            _validFrom = sheet.Range[1, 1].DateTime;
            sheet.DeleteRow(1);
        }
        else if (DateTime.TryParse(sheet.Range[1, 1].Value, out _validFrom))
        {
            sheet.DeleteRow(1);
        }
        else
        {
            _validFrom = DateTime.MinValue;
        }

        _data = ExcelUtil.Read(sheet);
        List<string> columnNames = _data.Columns.OfType<DataColumn>().Select(dc => dc.ColumnName).ToList();
        foreach (var requiredColumn in RequiredColumns)
        {
            if (!columnNames.Contains(requiredColumn))
            {
                throw new ProviderException("Zdrojový soubor neobsahuje sloupec: " + requiredColumn);
            }
        }

        sheet.Workbook.Close();
    }

    /// <summary>
    /// Returns null when nothing changes. Existing A with new A gives null. Existing A with new B
    /// sets B and validFrom on the stored object and returns it. Existing A with null sets null and
    /// returns it. No existing value with null gives null. No existing value with B creates a new
    /// item.
    /// </summary>
    private static DynFldItemVO.ItemValue CheckValue(Dictionary<Guid, DynFldItemVO.ItemValue> existingValues, Guid profileId, Guid instId, string value, DateTime validFrom)
    {
        if (existingValues.ContainsKey(instId)) // hodnota v databázi existuje
        {
            var val = existingValues[instId]; // načti existující hodnotu
            if ((value == null && val.Value != null) || (value != null && !value.Equals(val.Value)))   // je-li hodnota nová
            {
                val.Value = value;  // nastav hodnotu
                val.ValidFrom = validFrom;
                return val;
            }
        }
        else if (value != null) // hodnota v databázi neexistuje a je nová
        {
            var val = new DynFldItemVO.ItemValue
            {
                OwnerId = instId,
                ItemId = profileId,
                Value = value,
            };
            val.ValidFrom = validFrom;
            return val;
        }

        return null;
    }

    private static string BuildZdruzeniaValue(DataRow row)
    {
        var list = new List<string>();
        foreach (DataColumn col in row.Table.Columns)
        {
            if (!col.ColumnName.EndsWith(MemberColumnSuffix) || !"ANO".Equals(row[col]))
            {
                continue;
            }
            var zdrCode = col.ColumnName.Substring(0, col.ColumnName.Length - MemberColumnSuffix.Length);
            if (!ZdruzeniaNames.ContainsKey(zdrCode))
            {
                continue;
            }
            list.Add(ZdruzeniaNames[zdrCode]);
        }

        // Example: DRL_IsMember and PAR_IsMember set to ANO give DRUŽSTVO LEKÁRNÍ|PARTNER. Sorting
        // keeps the text the same whatever the column order, so CheckValue sees no false change.
        // No memberships gives null.
        return list.Any() ? string.Join("|", list.OrderBy(s => s)) : null;
    }
}
