/*
 * Imports spreadsheets that pair distributors with products over a validity range. GatherData
 * stores every .xlsx file in the configured source folder as a process-file record and moves the
 * file into a copias subfolder. ValidateStructure checks a stored file, Read turns its rows into
 * dictionaries keyed by the XML attribute names in Map, and Convert builds an ExportRecord from
 * each one. Convert swaps the product EAN and the distributor sales code for entity Guids and
 * formats the dates. Failures are logged, emailed through NotifyError and then thrown, and the
 * settings and both lookup tables are loaded on first use and kept for the life of the instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Welvolor.Dalnetix.AdminTool.RPE.Configuration;
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using Welvolor.SalesDataProcessor.Providers.Utils;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.TransferOrder.Validation;
using dalnetix.Notifications.Emails;
using Dalnetix.GrossToNet.Contract;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using Syncfusion.XlsIO;
namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.ZalrolinES
{
    public class DisableTOproductByWholesalerProcessor : BaseModuleSettingsProcessor
    {
        #region logger
        private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<DisableTOproductByWholesalerProcessor>();
        #endregion

        #region locals
        private DisableProductByWholesalerModuleSetting _setting;
        #endregion

        private const string DistributorCodeColumn = "DistributorCode";
        private const string ProductCodeColumn = "ProductCode";
        private const string ValidFromColumn = "ValidFrom";
        private const string ValidToColumn = "ValidTo";

        /// <summary>
        /// The setting is created on first access and loaded through ModuleSettingBO by its own
        /// SettingsKey; later accesses reuse the same object.
        /// </summary>
        DisableProductByWholesalerModuleSetting Setting
        {
            get
            {
                if (_setting == null)
                {
                    _setting = new DisableProductByWholesalerModuleSetting();
                    new ModuleSettingBO(_setting)
                        .FindByKey(_setting.SettingsKey);
                }

                return _setting;
            }
        }

        /// <summary>
        /// Maps spreadsheet header names to XML attribute names; Read stores values under the
        /// mapped names and Convert reads them back through the same map, so both must keep going
        /// through Map.
        /// </summary>
        static readonly Dictionary<string, string> Map = new Dictionary<string, string>()
        {
            { DistributorCodeColumn, "distributor-id" },
            { ProductCodeColumn, "product-id" },
            { ValidFromColumn, "valid-from" },
            { ValidToColumn, "valid-to" }
        };

        public override void ValidateStructure()
        {
            IWorksheet ws;
            try
            {
                // A workbook with no sheet named Data is reported by email and rejected with
                // InvalidImportFileException, which wraps the original error.
                ws = ExcelUtil.OpenSheet(LocalFile, "Data");
            }
            catch (Exception e)
            {
                var msg = $"El fichero {Path.GetFileName(ImportFile)} no contiendo Data sheet.";
                NotifyError(msg);
                throw new InvalidImportFileException(msg, e);
            }

            // Checks the first four columns by index and header name; errors are collected and
            // thrown together by CheckIfError.
            CheckColumn<int>(ws, true, 0, DistributorCodeColumn);
            CheckColumn<string>(ws, true, 1, ProductCodeColumn);
            CheckColumn<string>(ws, true, 2, ValidFromColumn);
            CheckColumn<string>(ws, true, 3, ValidToColumn);
            
            CheckIfError();
        }

        public override ExportRecord Convert(object record)
        {
            // The incoming dictionary is changed in place: product and distributor codes become
            // Guids and dates become strings before the dictionary is serialised.
            var r = (Dictionary<string, object>)record;

            var result = new ExportRecord()
            {
                ProcessFileId = this.LocalFileId,
                Status = RecordStatus.NotProcessed
            };

            // The product code is matched against EANs, and because this check runs before the
            // distributor check, a row wrong in both reports only the product.
            var productCode = (string)r[Map[ProductCodeColumn]];
            if (!Products.ContainsKey(productCode))
            {
                var msg = $"El código del Producto {productCode} no ha sido encontrado";
                NotifyError(msg);
                throw new ProcessException(msg);
            }
            r[Map[ProductCodeColumn]] = Products[productCode];

            var distributorId = (int)r[Map[DistributorCodeColumn]];            
            if (!Distributors.ContainsKey(distributorId))
            {
                var msg = $"El código del Distribudor {distributorId} no ha sido encontrado";
                NotifyError(msg);
                throw new ProcessException(msg);
            }
            r[Map[DistributorCodeColumn]] = Distributors[distributorId];

            var from = (DateTime)r[Map[ValidFromColumn]];
            var to = (DateTime)r[Map[ValidToColumn]];
            // A range whose end equals its start passes; only an end earlier than the start is
            // rejected.
            if (to<from)
            {
                var msg = $"Fecha desde {from:yyyyMMdd} es después {to:yyyyMMdd}";
                NotifyError(msg);
                throw new ProcessException(msg);
            }

            // Dates are written as yyyy-MM-dd, which drops any time part.
            r[Map[ValidFromColumn]] = from.ToString("yyyy-MM-dd");
            r[Map[ValidToColumn]] = to.ToString("yyyy-MM-dd");

            result.Data = new XDocument(new XElement("item", r.Select(x => new XAttribute(x.Key, x.Value ?? ""))));
            return result;
        }

        public override IEnumerable<object> Read()
        {
            // ToInt32 and ToDateTime throw on values they cannot convert, which ends the
            // enumeration at that row.
            var dt = ExcelUtil.Read(LocalFile);

            foreach (DataRow row in dt.Rows)
            {
                var dic = new Dictionary<string, object>();
                dic.Add(Map[DistributorCodeColumn], System.Convert.ToInt32(row[DistributorCodeColumn]));
                dic.Add(Map[ProductCodeColumn], row[ProductCodeColumn].ToString());
                dic.Add(Map[ValidFromColumn], System.Convert.ToDateTime(row[ValidFromColumn]));
                dic.Add(Map[ValidToColumn], System.Convert.ToDateTime(row[ValidToColumn]));
                yield return dic;
            }
        }

        protected override object TransformData(string columnName, object o)
        {
            throw new NotImplementedException("not used");
        }

        public override void GatherData()
        {
            // Only the top level of the source folder is searched, and when nothing is found the
            // method returns before creating the backup folder.
            var files = Directory.GetFiles(Setting.SourcePath, "*.xlsx");
            if (!files.Any())
            {
                Log.Information("No files found");
                return;
            }
            Log.Information("Found {0} files", files.Length);

            var fileTypeId = GetFileTypeId(Setting.SettingsKey);
            var backupFolder = Path.Combine(Setting.SourcePath, "copias");

            // CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(backupFolder);

            foreach (var file in files)
            {
                // The bytes are stored before the file is moved, so an insert that throws leaves
                // the file in the source folder.
                ProcessFileBO.Insert(
                    fileTypeId,
                    Path.GetFileName(file),
                    DateTime.Now,
                    null,
                    File.ReadAllBytes(file),
                    "data-import");

                var backupFile = Path.Combine(backupFolder, Path.GetFileName(file));
                // File.Move throws when the destination exists, so an earlier backup with the same
                // name is deleted first.
                if (File.Exists(backupFile))
                    File.Delete(backupFile);
                File.Move(file, backupFile);
            }
        }

        #region distributors
        private Dictionary<int, Guid> _distributors;
        private Dictionary<int, Guid> Distributors
        {
            get
            {
                if (_distributors == null)
                {
                    // The dictionary is keyed by SalesDataId, and ToDictionary throws if two
                    // distributors share a SalesDataId.
                    _distributors = new Dictionary<int, Guid>(
                        DistributorBO.List()
                        .ToDictionary(
                            d => d.SalesDataId,
                            d => d.Id)
                        );
                }
                return _distributors;
            }
        }
        #endregion

        #region products
        private Dictionary<string, Guid> _products;
        public Dictionary<string, Guid> Products
        {
            get
            {
                if (_products == null)
                {
                    // Products without an EAN are left out, and an EAN shared by several products
                    // is dropped altogether: EANs A, A, B leave only B, and the warning lists A.
                    var p = ProductBO.List()
                        .Where(p => p.EAN != null)
                        .ToList();
                        

                    var duplicits = p.GroupBy(p => p.EAN)
                        .Where(g => g.Count() > 1)
                        .Select(g => g.Key)
                        .ToList();

                    if (duplicits.Any())
                    {
                        Log.Warning("EANs {0} are duplicit, removed from the list", string.Join(", ", duplicits));
                    }                    

                    _products = p
                            .Where(p => !duplicits.Contains(p.EAN))
                            .ToDictionary(
                            p => p.EAN,
                            p => p.Id);
                }
                return _products;
            }
        }
        #endregion
        /// <summary>
        /// Logs the message and then emails it; outside Release run mode a fixed address replaces
        /// the configured list, and when there are no recipients nothing is sent.
        /// </summary>
        private void NotifyError(string message)
        {
            Log.Error(message);

            // The runtime environment might be different from the evaluated
            // configuration when running this directly from IDE
            var recipients = RuntimeConfig.ApplicationRunMode != ApplicationRunModes.Release ?
                new List<string> { "import.admin@mail.example" } :
                Setting.EmailNotify;

            if (recipients==null || !recipients.Any())
                return;

            // The mail is sent on behalf of the user found by the login servis, whose Id is passed
            // to Send.
            var user = new TelsaVio.Core.Objects.UserBO();
            user.findByLogin("servis");

            // The HTML body names the imported file and embeds the error message between line
            // breaks.
            var body = $@"Estimado Administrador,<br/>
No se pudo realizar la importación del fichero {Path.GetFileName(ImportFile)}, debido al error:<br/><br/>
{message}<br/><br/>
El archivo no ha sido procesado por lo que los datos contenidos en este no han sido cargados en el sistema. Por favor resuélvalo manualmente o cargue el fichero corregido.<br/><br/>
Muchas gracias,<br/>
PRIVONOR Deamon";

            EmailHelper.Send(
                "Disable TO product import error",
                body, 
                "noreply@support.example",
                null, 
                string.Join(", ", recipients), 
                null, 
                null, 
                user.Values.Id);
        }
    }
}
