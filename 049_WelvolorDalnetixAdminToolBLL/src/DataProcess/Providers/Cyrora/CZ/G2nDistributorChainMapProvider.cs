/*
 * Reads an Excel sheet that assigns customer codes to one chain from a given date, and turns it
 * into create and update records for distributor code-chain assignments. The sheet's first two
 * rows give the chain and the start date. Each later row names a distributor and a customer code,
 * and is checked against the existing assignments for that pair. After all rows, assignments of
 * the same chain that the file left out are closed. Read is an iterator, so none of this, its
 * exceptions included, runs until the result is enumerated. Convert then wraps each yielded record
 * for export.
 */
using System;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.TransferOrder;
using welvolor.dalnetix.Core.Values;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Syncfusion.XlsIO;
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Welvolor.Dalnetix.AdminTool.VO;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using welvolor.dalnetix.Core.Values.TransferOrders;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Cyrora.CZ
{
    public class G2nDistributorChainMapProvider : BaseFileInputProvider
    {
        /// <summary>
        /// Sheet name used both for the header cells and for the data table export.
        /// </summary>
        private const string WorksheeetName = "Template";
        private string chain;
        private DateTime date = DateTime.MinValue;
        
        /// <summary>
        /// Built from the distributor key of the most recently read row, e.g. key "AB" gives
        /// "ABImp".
        /// </summary>
        private string ChangeUser { get { return string.Format("{0}{1}", distributorKey, ChainImporterSuffix); } }
        private const string ChainImporterSuffix = "Imp";

        private string distributorKey;

        /// <summary>
        /// Keyed by distributor Id and customer code. It lives on the instance and is never
        /// cleared, so a second Read on the same object still sees keys from the first.
        /// </summary>
        private HashSet<KeyValuePair<Guid, string>> AlreadyProcessedCodeChains = new HashSet<KeyValuePair<Guid, string>>();

        public override IEnumerable<object> Read()
        {
            IWorkbook wb = ExcelUtil.Open(LocalFile, null);

            try
            {
                // Any failure here (missing sheet, empty cell, unparseable date) is turned into
                // one generic format error.
                IWorksheet ws = wb.Worksheets[WorksheeetName];

                this.chain = ws.Rows[0].Cells[1].Value.Trim();
                this.date = (DateTime.Parse(ws.Rows[1].Cells[1].Value)).Date;
            }
            catch
            {
                throw new InvalidImportFileException("Invalid format");
            }

            G2NModuleSetting setting = new G2NModuleSetting();
            ModuleSettingBO bo = new ModuleSettingBO(setting);
            if (!(bo.FindByKey(setting.SettingsKey)))
            {
                throw new ProcessException("can't load G2N module settings");
            }
            // An empty chain skips the allowed-chains check.
            if (!String.IsNullOrEmpty(this.chain) && !setting.Chains.Any(c => c == this.chain))
            {
                throw new InvalidImportFileException(string.Format("not allowed import chain : {0} ", this.chain));
            }
            // Exports from row 4 to the last used row, with row 4 taken as column names and cell
            // types detected.
            var rows = wb.Worksheets[WorksheeetName].ExportDataTable(4, 1, wb.Worksheets[WorksheeetName].Rows.Length-3, wb.Worksheets[WorksheeetName].Columns.Length, ExcelExportDataTableOptions.ColumnNames | ExcelExportDataTableOptions.DetectTypes);
            DistributorVO distributor = null;
            List<DistributorVO> distributors = null;
            foreach (System.Data.DataRow r in rows.Rows)
            {
                // The first row with an empty distributor cell ends the data; rows below it are
                // ignored.
                if (r[0] == DBNull.Value) break;

                string distributorName = r[0].ToString().Trim();

                // SingleOrDefault throws if two distributors share the name. The distributor list
                // is fetched again for every row.
                distributor =
                    DistributorBO.List().Where(
                        distrib => distrib.Name == distributorName).SingleOrDefault();
                if (distributor == null)
                {
                    throw new InvalidImportFileException(string.Format("distributor {0} not found", distributorName));
                }

                distributorKey = distributor.Key;

                string code = r[1].ToString().Trim();

                var key = new KeyValuePair<Guid, string>(distributor.Id, code);
                // The same code under two different distributors is allowed; only a repeated pair
                // is rejected.
                if (AlreadyProcessedCodeChains.Contains(key))
                {
                    throw new ProcessException(string.Format("import file contains customer number {0} more than once",
                                                             code));
                }
                AlreadyProcessedCodeChains.Add(key);

                List<DistributorInstitutionCodeChainVO> codeChains =
                    DistributorInstitutionCodeChainBO.FindBy(distributor, code).Select(dicc =>
                        {
                            // An unset ValidTo means open-ended, so it becomes MaxValue before the
                            // date comparisons below.
                            if (dicc.ValidTo == DateTime.MinValue)
                                dicc.ValidTo = DateTime.MaxValue;

                            return dicc;
                        }).ToList();

                // No assignment exists for this pair, so an open-ended one starts on the import
                // date.
                if (codeChains.Count == 0)
                {
                    var codeChain = new DistributorInstitutionCodeChainVO
                                        {
                                            Distributor = distributor,
                                            CustomerCode = code,
                                            Chain = this.chain,
                                            ValidFrom = date,
                                            ValidTo = DateTime.MaxValue
                                        };
                    yield return new RecordObject(codeChain, RecordType.Create);
                }
                else
                {
                    // Assignments whose validity range includes the import date or that start after
                    // it are considered, processed oldest first so a later-starting one can cap the
                    // new record.
                    var dics = GetCollidingCodeChains(codeChains, date).OrderBy(dicc => dicc.ValidFrom);
                    DateTime? validto = null;
                    Boolean skip = false;
                    foreach (var dicc in dics)
                    {
                        // An assignment that started earlier and is still valid either already has
                        // this chain (compared case-insensitively), so nothing new is needed, or
                        // it is closed the day before: started day 1, import day 10, ValidTo
                        // becomes day 9.
                        if (dicc.ValidFrom.Date < this.date)
                        {
                            if (String.Compare(this.chain, dicc.Chain, CultureInfo.InvariantCulture, CompareOptions.OrdinalIgnoreCase) == 0)
                                skip = true;
                            else
                            {
                                dicc.ValidTo = date.AddDays(-1.0);
                                yield return new RecordObject(dicc, RecordType.Update);
                            }
                        }
                        else if (dicc.ValidFrom.Date == this.date)
                        {
                            // The chain is overwritten in place rather than creating a second
                            // record with the same start date.
                            dicc.Chain = this.chain;
                            skip = true;
                            yield return new RecordObject(dicc, RecordType.Update);
                        }
                        else
                        {
                            // Only the earliest future start caps the new record. If the next
                            // assignment starts on day 20, the new one runs to day 19.
                            if (!validto.HasValue)
                                validto = dicc.ValidFrom.AddDays(-1.0);
                        }
                    }

                    if (!skip)
                    {
                        var cc = new DistributorInstitutionCodeChainVO
                        {
                            Distributor = distributor,
                            CustomerCode = code,
                            Chain = this.chain,
                            ValidFrom = this.date,
                            ValidTo = validto.HasValue ? validto.Value : DateTime.MaxValue
                        };
                        yield return new RecordObject(cc, RecordType.Create);
                    }
                }
            }

            // Here distributor holds the one from the last data row, so only that distributor's
            // unlisted assignments are closed.
            if (distributor != null) {
                    // dopln ukoncenie pre zadany distributor, chainu a datum
                    foreach (
                        DistributorInstitutionCodeChainVO dicc in
                            DistributorInstitutionCodeChainBO.ListFor(distributor, this.chain, date)) {
                        // Exact, case-sensitive match, unlike the comparison used for rows.
                        if (dicc.Chain != this.chain) continue;

                        KeyValuePair<Guid, string> key = new KeyValuePair<Guid, string>(dicc.Distributor.Id,
                                                                                        dicc.CustomerCode);
                        // Codes present in the file were handled above and stay open.
                        if (AlreadyProcessedCodeChains.Contains(key)) continue;

                        dicc.ValidTo = date.AddDays(-1.0);
                        yield return new RecordObject(dicc, RecordType.Update);
                    }
                }
                else {
                    // With no data rows, every distributor's assignments for this chain are closed
                    // the day before the import date.
                    distributors = DistributorBO.List();
                    foreach (DistributorVO _distributor in distributors) {
                        // dopln ukoncenie pre vsetkych distributorov, pre danu chainu a datum
                        foreach (
                            DistributorInstitutionCodeChainVO dicc in
                                DistributorInstitutionCodeChainBO.ListFor(_distributor, this.chain, date)) {
                            if (dicc.Chain != this.chain) continue;

                            dicc.ValidTo = date.AddDays(-1.0);
                            yield return new RecordObject(dicc, RecordType.Update);
                        }
                    }
                }

        }

        private IEnumerable<DistributorInstitutionCodeChainVO> GetCollidingCodeChains(IEnumerable<DistributorInstitutionCodeChainVO> codeChains, DateTime date)
        {
            if (codeChains == null) return null;

            // Keeps assignments valid on the date or starting after it. Ones that ended before the
            // date cannot collide.
            return codeChains.Where(cc => cc.IsValidInclusive(date) || cc.ValidFrom.Date > date);
        }


        public override void GatherData()
        {
            
        }

        public override ExportRecord Convert(object record)
        {
            RecordObject ro = (RecordObject) record;

            var exportRecord = new ExportRecord<DistributorInstitutionCodeChainVO>
                                  {
                                      BeType = 5012,
                                      Object = (DistributorInstitutionCodeChainVO) ro.Object,
                                      ProcessFileId = LocalFileId
                                  };

            var obj = (TelsaVio.Core.Values.BaseVO) ro.Object;
            exportRecord.DalnetixId = obj.Id;
            // The RecordType whose integer value is 0 becomes Insert; every other type, Delete
            // included, is exported as Update.
            exportRecord.Status = (int)ro.Record == 0 ? RecordStatus.Insert : RecordStatus.Update;

            // A deleted record is marked by flag instead of a separate status.
            if (ro.Record == RecordType.Delete)
                obj.Flag = "D";

            // One timestamp is used so that the created and changed times of an inserted record
            // match.
            DateTime now = DateTime.Now;
            if (exportRecord.Status == RecordStatus.Insert)
            {
                obj.CreatedUser = this.ChangeUser;
                obj.CreatedDate = now;
            }
            obj.ChangedUser = this.ChangeUser;
            obj.ChangedDate = now;

            
            return exportRecord;
        }

        public override void ValidateStructure()
        {
            
        }
    }
}
