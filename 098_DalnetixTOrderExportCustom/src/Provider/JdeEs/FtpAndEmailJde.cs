/*
 * Extends the mail export by first copying the prepared file into NetworkPath, then recording the
 * file name against each order, then mailing the file, and finally passing the same orders to an
 * optional additional export provider. A copy failure marks the Exported results as Failed and
 * returns at once, so neither the email nor the additional provider runs in that case. The static
 * constructor installs a process-wide certificate check that accepts a server certificate only
 * when there are no SSL policy errors. ExportWithResults is virtual so subclasses can split or
 * adjust orders before this flow runs.
 */
using Dalnetix.TOrder.Export.Contract.Result;
using Dalnetix.TOrder.Service.Contract.Dto;
using MimeKit;
using Newtonsoft.Json;
using NHibernate.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;

namespace Dalnetix.TOrder.Export.Custom.Provider.JdeEs
{
    using Welvolor.Notification;
    using Dalnetix.Core.Dto;
    using Dalnetix.Product.Service.Contract.ET;
    using global::Welvolor.Fedicom;
    using Newtonsoft.Json.Linq;
    using System.Net.Security;
    using System.Security.Cryptography.X509Certificates;
    using System.Text.Json;
    using System.Text.Json.Serialization;

    public class FtpAndEmailJde : EmailJde
    {
        static readonly ILogger Log = Serilog.Log.ForContext<FtpAndEmailJde>();

        /// <summary>
        /// Runs once before the type is first used. Because ServicePointManager is global, the
        /// callback also applies to every other HTTPS connection in the process.
        /// </summary>
        static FtpAndEmailJde()
        {
            // Create a custom callback to validate the remote certificate.
            System.Net.ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(
                delegate (
                    object sender,
                    X509Certificate certificate,
                    X509Chain chain,
                    SslPolicyErrors errors) { return errors == SslPolicyErrors.None; });
        }
        /// <summary>
        /// Target directory for the copy; the file keeps its original name there.
        /// </summary>
        public string NetworkPath { get; set; }
        public int NetworkPort { get; set; }

        public override void Export(List<TransferOrderDto> orders)
        {
            var filePath = ExportWithResults(orders);
            // Passes the list of results returned by ExportWithResults to HandleResults.
            HandleResults(filePath);
        }

        protected virtual List<OrderResult> ExportWithResults(List<TransferOrderDto> orders)
        {
            string filePath = PrepareExportFile(orders, out var results);

            if (!string.IsNullOrEmpty(filePath))
            {
                Log.Information("Saving JDE file {file} to FTP: {path}", filePath, NetworkPath);
                try
                {
                    // For example, a prepared file /tmp/a.txt with NetworkPath P gives P/a.txt.
                    var export = Path.Combine(NetworkPath, Path.GetFileName(filePath));
                    try
                    {
                        // Copy without overwrite, so an existing file with the same name at the
                        // target throws.
                        File.Copy(filePath, export);
                    }
                    catch
                    {
                        // A first failure is retried once with the same arguments, and a second
                        // failure goes to the outer handler.
                        File.Copy(filePath, export);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Saving file to FTP failed");
                    foreach (var result in results.Where((r) => r.Status == OrderResultStatus.Exported))
                    {
                        result.Status = OrderResultStatus.Failed;
                        result.Message = "Can't save order to FTP";
                        // UseNote2 is set only on this copy-failure path, not when the email
                        // fails.
                        result.UseNote2 = true;
                    }

                    return results;
                }

                // Every result, including ones that failed during preparation, gets the file name
                // saved with the flag false.
                foreach (var result in results)
                {
                    SaveExporterFile(result.Order, Path.GetFileName(filePath), false);
                }

                Log.Information("Sending {File} by email to: {To}", filePath, SendTo);
                try
                {
                    SendEmail(filePath);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Sending file via email failed");
                    foreach (var result in results.Where((r) => r.Status == OrderResultStatus.Exported))
                    {
                        result.Status = OrderResultStatus.Failed;
                        result.Message = "Can't send email";
                    }
                }
            }

            try
            {
                // Runs even when no file was produced, using the original orders. Its errors are
                // logged and do not change the results.
                if (AdditionalExportProvider != null)
                {
                    Log.Information("Configured to perform Export using {AdditionalExportProvider}", AdditionalExportProvider.Name);
                    AdditionalExportProvider.Export(orders);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "{Name}: Export failed", Name);
            }
            return results;
        }
    }
}
