/*
 * Exports transfer orders to a JDE target. Orders not flagged UseAdditionalExporterOnly are
 * written to one file by PrepareExportFile, which also fills the order results. With an EdicomApi
 * the file is then published and moved into an AS2_Send subfolder of NetworkPath; without one it
 * is moved straight into NetworkPath. After a successful transfer each result is recorded against
 * the file name, while a failure marks pending results failed. Orders not flagged
 * UsePrimaryExporterOnly then go to AdditionalExportProvider if one is set, and HandleResults runs
 * last on the primary results.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.TOrder.Export.Contract.Result;
using Dalnetix.TOrder.Export.Custom.Provider.ES.Edicom;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TOrder.Export.Custom.Provider.JdeEs
{
    public class FtpJde : JdeEs
    {
        /// <summary>
        /// Destination folder: the direct move target when there is no EdicomApi, and the parent of
        /// AS2_Send after a publish.
        /// </summary>
        public string NetworkPath { get; set; }

        /// <summary>
        /// Null when the parameterless constructor is used, which selects the plain file-move
        /// branch in Export.
        /// </summary>
        private readonly EdicomApi _edicomApi;




        public FtpJde() { }
        /// <summary>
        /// Constructor with ArcESB API to use for publishing orders 
        /// </summary>
        /// <param name="edicomApi"></param>
        public FtpJde(EdicomApi edicomApi)
        {
            _edicomApi = edicomApi;
        }

        public override void Export(List<TransferOrderDto> orders)
        {
            // Starts empty so HandleResults still receives a list when every order is
            // additional-only.
            List<OrderResult> orderResults = new List<OrderResult>();
            if (orders.Any(x => !x.UseAdditionalExporterOnly))
            {
                // An empty or null file name skips the transfer and result marking, leaving
                // orderResults as PrepareExportFile returned them.
                string filename = PrepareExportFile(orders.Where(x => !x.UseAdditionalExporterOnly).ToList(), out orderResults);
                if (!String.IsNullOrEmpty(filename))
                {
                    try
                    {
                        var filenameWithoutPath = Path.GetFileName(filename);
                        if (_edicomApi != null)
                        {
                            Log.Information("Sending file {0} to ArcESB api", filename);
                            // Blocks on the publish task; a non-null string is treated as an error
                            // message and thrown, so the file is not moved and the catch below
                            // fails the pending results.
                            var result = _edicomApi.Publish(filename).Result;
                            if (result != null)
                                throw new ApplicationException(result);

                            // After a successful publish the local file is kept in AS2_Send;
                            // CreateDirectory does nothing if the folder already exists.
                            string edicomFolder = System.IO.Path.Combine(NetworkPath, "AS2_Send");
                            System.IO.Directory.CreateDirectory(edicomFolder);

                            string edicomTargetFile = System.IO.Path.Combine(edicomFolder, filenameWithoutPath);
                            System.IO.File.Move(filename, edicomTargetFile);
                        }
                        else
                        {
                            Log.Information("Saving JDE file {file} to FTP: {path}", filename, NetworkPath);

                            string jdeTargetFile = System.IO.Path.Combine(NetworkPath, filenameWithoutPath);

                            try
                            {
                                // Any exception gets exactly one more attempt; if the second Move
                                // also throws, the outer catch handles it.
                                System.IO.File.Move(filename, jdeTargetFile);
                            }
                            catch
                            {
                                //2nd retry for locked file
                                System.IO.File.Move(filename, jdeTargetFile);
                            }
                        }

                        // mark orders as sent
                        foreach (OrderResult r in orderResults)
                        {
                            // Reached only after the publish or move succeeded; every result is
                            // passed, whatever its status.
                            SaveExporterFile(r.Order, filenameWithoutPath, false);
                        }
                    }
                    catch (Exception ex)
                    {
                        var saveTargetName = _edicomApi != null ? "WS" : "FTP";
                        Log.Error(ex, $"Saving file to {saveTargetName} failed, due to {ex.Message}");
                        // Only Pending results are downgraded, so results that PrepareExportFile
                        // already set to another status keep it.
                        foreach (OrderResult successfulOrder in orderResults.Where(r => r.Status == OrderResultStatus.Pending))
                        {
                            successfulOrder.Status = OrderResultStatus.Failed;
                            successfulOrder.Message = $"Can't save order to {saveTargetName}";
                        }
                    }
                }
            }

            // Separate try so a failing additional export is only logged and HandleResults still
            // runs; its outcomes are not added to orderResults.
            try
            {
                // additional export
                if (AdditionalExportProvider != null)
                {
                    // An order with neither flag goes to both exporters; for orders A (no flags),
                    // B (additional only) and C (primary only), the file gets A and C and the
                    // additional provider gets A and B.
                    if (orders.Any(x => !x.UsePrimaryExporterOnly))
                    {
                        Log.Information($"Configured to perform Export using AdditionalExportProvider: {AdditionalExportProvider}");
                        AdditionalExportProvider.Export(orders.Where(x => !x.UsePrimaryExporterOnly).ToList());
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"{Name}: Export failed due to {ex.Message}");
            }

            HandleResults(orderResults);
        }

        private const string ERRORES_FOLDER = "Errores";
        private const string DUPLICADOS_FOLDER = "Duplicados";
        private const string COPIAS_FOLDER = "Copias";
        public static readonly DramerexTypeDto TO_INSTANCE_DELIVERY_INCOMPL = new DramerexTypeDto(new Guid("104DDD4B-560B-4CD4-BF30-BAD6C7AEF60A"));
        public static readonly DramerexTypeDto TO_INSTANCE_DELIVERY_COMPL = new DramerexTypeDto(new Guid("8D9CA4F8-DB78-4D78-92CB-196D67864D08"));

        public static readonly DramerexTypeDto TO_DELIVERY_TYPE_DELIVERY = new DramerexTypeDto(new Guid("4B21B201-B7CC-4391-8F0C-28D5AC1A4BB4"));

        public static readonly Guid TO_VALUE_DELIVERY_INCOMPL = new Guid("6F9BE805-72BA-40DE-80B8-2153D541C97F");
        public static readonly Guid TO_VALUE_DELIVERY_COMPL = new Guid("B53F0CD9-DF41-4F15-9E8D-E805E8085749");

        public const string TO_VALUE_DELIVERY_CHANGE = "9AB271E3-A537-42AA-88A7-667575CD9EC4";
        public const string TO_VALUE_DELIVERY_NOTACC = "93DC7809-F88F-4F54-8834-1200FD4B3B55";
        public const string TO_VALUE_DELIVERY_ACCEPT = "EF53CC57-315E-4B35-A9A2-38A9E721A476"; 


        public const string TO_DELIVERY_TYPE_ACCEPTANCE = "29558E1C-8B71-4D8B-9951-3A6FCB46FCDB"; 

        /// <summary>
        /// Static logger tagged with the FtpJde source context, used by Export for both success and
        /// failure messages.
        /// </summary>
        private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<FtpJde>();
    }
}
