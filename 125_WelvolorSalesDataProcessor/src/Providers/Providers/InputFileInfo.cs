/*
 * Wraps one downloaded report file and turns its lines into InputRow objects through a converter
 * chosen from the distributor branch's provider class. It then resolves each row's product and
 * pharmacy against known mappings, and creates temporary product or institution records when
 * nothing matches. Read either streams rows from a data reader opened on the downloaded file or
 * lets the converter read the whole file. Errors are collected per instance by AppendError and
 * raised together by ThrowIfAnyError. The institution mapping cache is static, so all instances
 * share it until RemoveCacheMapping clears it.
 */
using System;
using System.Collections.Generic;
using System.Configuration.Provider;
using System.Data.Common;
using System.IO;
using System.Linq;
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Welvolor.SalesDataProcessor.Service;
using Welvolor.SalesDataProcessor.Service.Providers;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Welvolor.SalesDataProcessor.Providers.Providers
{
    public class InputFileInfo
    {
        private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<InputFileInfo>();

        /// <summary>
        /// Counts every reported error, duplicates included, while _errors keeps each distinct
        /// message so it is saved only once.
        /// </summary>
        private          int    _errorCount;
        private readonly List<string> _errors = new List<string>();

        public ReportFile ReportFile { get; }

        public string DownloadPath { get; set; }

        /// <summary>
        /// Lock guards the lazy load of _institutionMapping. LockProduct and LockInstitution
        /// serialize the find-then-create steps for temporary records, so two threads cannot both
        /// miss a lookup and both save the same record.
        /// </summary>
        private static readonly object Lock          = new object();
        private static readonly object LockProduct   = new object();
        private static readonly object LockInstitution   = new object();
        /// <summary>
        /// Approved codes grouped by distributor key, each with a validity range; static, so it is
        /// loaded once for all files.
        /// </summary>
        private static Dictionary<string, List<DistribInstCodeWithValidityDto>> _institutionMapping;

        public InputFileConverterProvider Converter        { get; }

        public bool HasMissing { get; set; }

        public InputFileInfo(ReportFile file, CommonDao commonDao, ConversionDao conversionDao, ReportFileDao reportFileDao)
        {
            ReportFile = file;

            Converter = InputFileConverterProvider.Create(file.DistributorBranch.ProviderClass, commonDao, conversionDao, reportFileDao);
            // The converter is initialized with this instance before DownloadPath is assigned, so
            // DownloadPath is not yet set during Initialize.
            Converter.Initialize(this);

            DownloadPath = FileUtil.DownloadFile(file.Content, file.OriginalFilename);

        }

        public IEnumerable<InputRow> Read()
        {
            return Converter.ProcessAsReader ? ReadByReader() : ReadObjectFile();
        }

        public static DbDataReader OpenFileAsReader(string filename, System.Text.Encoding encoding)
        {
            try
            {
                // The extension is lower-cased, so "DATA.XLSX" goes to the Excel branch; any
                // extension not listed throws FileLoadException, which the catch below also wraps,
                // so every failure surfaces as an ApplicationException naming the file and its
                // directory.
                switch (Path.GetExtension(filename).ToLowerInvariant())
                {
                    case ".xls":
                    case ".xlsx":
                        return ExcelUtil.Read(filename, null, null).CreateDataReader();
                    case ".txt":
                    case ".csv":
                        return CsvReader.Open(filename, encoding);
                }
                throw new FileLoadException("Unknown file format!");
            }
            catch (Exception e)
            {
                throw new ApplicationException(string.Format(SR.Convert_file_error, Path.GetFileName(filename), Path.GetDirectoryName(filename)), e);
            }
        }

        /// <summary>
        /// Returns null when the converter has nothing for this line or the file type is not
        /// handled; a stock line can expand to several rows, while sales and discount lines give at
        /// most one.
        /// </summary>
        private List<InputRow> ReadNextLine(DbDataReader reader)
        {
            switch (ReportFile.FileType)
            {
                case TypeOfFile.Sales:
                    InputRow input = Converter.ReadNextLine(reader);
                    if (input == null) return null;

                    // Sales rows without a place code get a generated one, so later pharmacy
                    // lookups always have a code.
                    if (string.IsNullOrWhiteSpace(input.Pharmacy.PlaceCode))
                        input.Pharmacy.PlaceCode = input.Pharmacy.GenerateUniquePlaceCode();
                    return new List<InputRow> { input };
                case TypeOfFile.Stock:
                    List<StockInputRow> inputs = Converter.StockReadNextLine(reader);
                    if (inputs == null) return null;
                    return inputs.Cast<InputRow>().ToList();
                case TypeOfFile.Discount:
                    var discount = Converter.DiscountReadNextLine(reader);
                    return discount != null ? new List<InputRow> { discount } : null;
            }
            return null;
        }

        /// <summary>
        /// Unknown file types yield an empty sequence instead of throwing.
        /// </summary>
        private IEnumerable<InputRow> ReadObjectFile()
        {
            return (
                ReportFile.FileType switch
                {
                    TypeOfFile.Sales    => Converter.ReadSales(this),
                    TypeOfFile.Stock    => Converter.ReadStock(this),
                    TypeOfFile.Discount => Converter.ReadDiscount(this),
                    _                   => Array.Empty<InputRow>()
                });
        }
        /// <summary>
        /// As an iterator, this runs PreProcess and opens the file only when enumeration starts,
        /// and it disposes the reader when enumeration ends or is abandoned.
        /// </summary>
        private IEnumerable<InputRow> ReadByReader()
        {
            Converter.PreProcess(this);
            using(var reader = OpenFileAsReader(DownloadPath, Converter.SalesFilEncoding))
            {
                //read content
                if (!reader.HasRows) yield break;
                while (reader.Read())
                {
                    List<InputRow> result = null;
                    try
                    {
                        result = ReadNextLine(reader);

                        // A null or empty line ends the whole read only when the converter asks
                        // for that; otherwise the line is skipped and reading continues.
                        if (result == null || result.Count == 0)
                        {
                            if (Converter.NullRecordEndsProcessing)
                                yield break;

                        }
                    }
                    catch (Exception e)
                    {
                        // If ReadNextLine threw, result is still null here, so the error is saved
                        // without row data and the line produces nothing. The yield sits outside
                        // the try because C# forbids yield return inside a try that has a catch.
                        AppendError(e, result);
                    }

                    if (result != null)
                        foreach (var inputRow in result)
                            yield return inputRow;
                }
            }
        }

        /// <summary>
        /// ApplicationException and ProviderException keep just their message, and other exceptions
        /// log their full text. A message already seen is not saved again but is still counted: the
        /// same message raised three times gives one ParseDataLog and an error count of 3. Only the
        /// first error of the instance is written as a warning.
        /// </summary>
        public void AppendError(Exception e, IEnumerable<InputRow> line)
        {
            string message = e is ApplicationException or ProviderException ? e.Message : e.ToString();
            if (!_errors.Contains(message))
            {
                var log = new ParseDataLog
                {
                    Message = message,
                    Created = DateTime.Now,
                    ReportFile = ReportFile,
                    RowIndex = 0,
                    RowData = line?.FirstOrDefault()?.GetRawData()
                };
                if (_errorCount == 0)
                { 
                    Log.Warning(e, $"Error in file {ReportFile.Id}"); 
                }
                Converter.CommonDao.Save(log);

                _errors.Add(message);
            }
            _errorCount++;
        }

        public void ThrowIfAnyError()
        {
            if (_errorCount != 0) throw new ApplicationException(string.Format(SR.TransformationManager_some_errors_in_input_file, _errorCount));
        }

        public bool HasErrors()
        {
            return _errorCount != 0;
        }



        /// <summary>
        /// Blank code and name are turned into null before lookup. A sales row's own branch
        /// overrides the file's branch. An existing mapping is tried first, then the converter may
        /// create one, and only if both give no id is a temporary product found or created.
        /// </summary>
        public void SetProduct(ParsedData parsed, InputRow productInputFileRow)
        {
            if (string.IsNullOrWhiteSpace(productInputFileRow.ProductCode)) productInputFileRow.ProductCode = null;
            if (string.IsNullOrWhiteSpace(productInputFileRow.ProductName)) productInputFileRow.ProductName = null;
            DistributorBranch branch = ReportFile.DistributorBranch;
            if (productInputFileRow is SalesInputRow salesRow)
            {
                if (salesRow.DistributorBranch != null)
                    branch = salesRow.DistributorBranch;
            }
            int? productId = Converter.ConversionDao.FindProductMapping(branch.Distributor, productInputFileRow.Date, productInputFileRow.ProductCode, productInputFileRow.ProductName)
                             ?? Converter.CreateProductMapping(branch.Distributor, productInputFileRow.Date, productInputFileRow.ProductCode, productInputFileRow.ProductName);
            if (productId != null) parsed.DalnetixProductId = productId;
            else
            {
                lock (LockProduct)
                {
                    var tempProduct = Converter.ConversionDao.FindProduct(productInputFileRow.ProductCode, productInputFileRow.ProductName, branch);
                    if (tempProduct == null)
                    {
                        tempProduct = new TempProduct(productInputFileRow.ProductCode, productInputFileRow.ProductName, ReportFile, productInputFileRow.Date) { DistributorBranch = branch };
                        Converter.CommonDao.Save(tempProduct);
                    }

                    parsed.TempProduct = tempProduct;
                }
            }
        }

        /// <summary>
        /// An exact code match is tried first; the leading-zero-trimmed match is tried only when
        /// allowed and the first attempt failed. Without a match, a temporary institution is found
        /// or created for the row's branch and given that branch's distributor.
        /// </summary>
        public void SetVdl(ParsedData parsed, InputRow inputRow, bool allowTrimLeadingZeros = false)
        {
            bool found = LookupVdl(parsed, inputRow, false);

            if (!found && allowTrimLeadingZeros)
                found = LookupVdl(parsed, inputRow, true);

            if (found)
                return;

            DistributorBranch branch = (inputRow as SalesInputRow)?.DistributorBranch ?? ReportFile.DistributorBranch;

            lock(LockInstitution)
            {
                var tempInstitution = Converter.ConversionDao.FindInstitution(inputRow.Pharmacy.PlaceCode, branch);
                if (tempInstitution == null)
                {
                    tempInstitution = new TempInstitution(inputRow.Pharmacy, ReportFile, inputRow.Date);
                    tempInstitution.Distributor = branch.Distributor;
                    Converter.CommonDao.Save(tempInstitution);
                }

                if (parsed is ParsedSales parsedSales)
                    parsedSales.TempInstitution = tempInstitution;
                else if (parsed is ParsedDiscount parsedDiscount)
                    parsedDiscount.TempInstitution = tempInstitution;
            }
        }

        /// <summary>
        /// Entries whose Vdl is null are dropped and the rest reduced to distinct values, so two
        /// codes pointing to the same Vdl count once, while two different Vdls throw. With none,
        /// the converter may create a mapping; the method returns false only when that also gives
        /// no value.
        /// </summary>
        private bool LookupVdl(ParsedData parsed, InputRow inputRow, bool trimLeadingZeros)
        {
            var vdlGroups = GetPharmacies(inputRow.Pharmacy, inputRow.Date, trimLeadingZeros)
                .Select(i => new
            {
                vdl = i == null ? -1 : i.Vdl
            })
                .Where(a => a.vdl != null)
                .Select(a => a.vdl)
                .Distinct()
                .ToArray();
            if (vdlGroups.Length > 1)
                throw new ProviderException("There are two or more mappings for pharmacy code: " + inputRow.Pharmacy.PlaceCode + " for distributor " + inputRow.Pharmacy.Distributor.Name);

            var vdl = vdlGroups.FirstOrDefault() ?? Converter.CreatePharmacyMapping(ReportFile.FileType, inputRow.Pharmacy, inputRow.Date);

            if (vdl.HasValue)
            {
                if (parsed is ParsedSales parsedSales)
                    parsedSales.PharmacyVdl = vdl.Value;
                else if (parsed is ParsedDiscount parsedDiscount)
                    parsedDiscount.PharmacyVdl = vdl.Value;

                return true;
            }
            return false;
        }

        /// <summary>
        /// Null institutions are dropped and ids deduplicated; exactly one id sets PharmacyId, more
        /// than one throws, and none falls back to a temporary institution looked up under the
        /// file's own branch.
        /// </summary>
        public void SetInstitutionId(ParsedStock parsed, InputRow inputRow)
        {
            var pharmacyGroups = GetPharmacies(inputRow.Pharmacy, inputRow.Date)
                .Where(i => i != null)
                .Select(i => i.Id)
                .Distinct()
                .ToArray();

            if (pharmacyGroups.Length > 1)
                throw new ProviderException("There are two or more mappings for pharmacy code: " + inputRow.Pharmacy.PlaceCode + " for distributor " + inputRow.Pharmacy.Distributor.Name);

            if (pharmacyGroups.Any())
            {
                parsed.PharmacyId = pharmacyGroups[0];
            }
            else
            {
                TempInstitution tempInstitution;
                lock(LockInstitution)
                {
                    tempInstitution = Converter.ConversionDao.FindInstitution(inputRow.Pharmacy.PlaceCode, ReportFile.DistributorBranch);
                    if (tempInstitution == null)
                    {
                        tempInstitution = new TempInstitution(inputRow.Pharmacy, ReportFile, inputRow.Date);
                        Converter.CommonDao.Save(tempInstitution);
                    }
                }

                parsed.TempInstitution = tempInstitution;
            }
        }

        /// <summary>
        /// The cache is loaded with a double-checked lock. If loading fails, the error is logged,
        /// an empty result is returned and nothing is cached, so the next call tries the load
        /// again.
        /// </summary>
        private static IEnumerable<InstitutionDto> GetPharmacies(PharmacyConversion pharmacy, DateTime dateOfSale, bool trimLeadingZeros = false)
        {
            if (_institutionMapping == null)
            {
                lock (Lock)
                {
                    if (_institutionMapping == null)
                    {
                        try
                        {
                            _institutionMapping = ServiceLocator.Locator
                                .Get<IMaintainDistributorService>("MaintainDistributorService")
                                .GetApprovedCodes()
                                .GroupBy(dic => dic.DistributorKey)
                                .ToDictionary(g => g.Key, g => g.ToList());
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, string.Empty);
                            return Array.Empty<InstitutionDto>();
                        }
                        Log.Information("Found {Count} institution mappings", _institutionMapping.Sum(x => x.Value.Count));
                    }
                }
            }

            // A distributor with no approved codes yields no institutions rather than an error.
            if (!_institutionMapping.ContainsKey(pharmacy.Distributor.Key))
                return Array.Empty<InstitutionDto>();

            string code = pharmacy.PlaceCode;
            // When trimming, both sides lose surrounding spaces and leading zeros, so an input "
            // 00123" matches a stored "0123" because both become "123".
            if (trimLeadingZeros) code = code.Trim().TrimStart('0');

            return _institutionMapping[pharmacy.Distributor.Key]
                .IsDateValidInclusive(_ => dateOfSale, c => c.ValidFrom, c => c.ValidTo)
                .Where(c => (trimLeadingZeros ? c.Code?.Trim().TrimStart('0') : c.Code) == code)
                .Select(c => c.Institution);
        }

        /// <summary>
        /// Clearing the cache makes the next GetPharmacies call reload the approved codes from the
        /// service.
        /// </summary>
        public static void RemoveCacheMapping()
        {
            if (_institutionMapping == null)
                return;

            lock (Lock)
            {
                _institutionMapping = null;
            }
        }
    }
}
