/*
 * Business-layer facade over SyncServerDO for sync clients, profiles, binary files and packages,
 * with most members forwarding straight to the data layer. Custom script packages are compressed
 * and saved either as one part or split by the client's chunk size, then marked generated with a
 * count of GO lines. GenerateRequestedPackages drives incremental generation. It reads the pending
 * requests, refreshes geounits with retries to obtain a cut-off date, and then generates packages
 * per client through ProcessGenerationDO, checking cancellation between steps.
 */
using System.Data;
using TelsaVio.Data.Sql;
using System.Collections.Generic;
using welvolor.dalnetix.Communication.Messages.Package;
using welvolor.dalnetix.Communication.Messages.Server.Web;
using Welvolor.Dalnetix.Server.Data.Sql;
using System;
using System.Threading;
using dalnetix.Server.Synchronizer.VO;
using System.Linq;
using Welvolor.Helper.Compression;

namespace Welvolor.Dalnetix.Server.Synchronizer.Objects
{
    public static class SyncServerBO
    {
        static readonly Serilog.ILogger Log = Serilog.Log.ForContext(typeof(SyncServerBO));

        public static DataSet GetListOfSuperusersWithClients()
        {
            try
            {
                return SyncServerDO.GetListOfSuperusersWithClients();
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception with the original as its inner
                // exception. ListSyncProfiles, GetSyncProfileScript and CreateScriptPackageForAT
                // wrap errors the same way, while the other pass-through members let errors
                // propagate unchanged.
                throw new Exception("Error while retrieving list of superusers with clients!", ex);
            }
        }

        /// <summary>
        /// Listázza a sync profilokat adatbázisból.
        /// </summary>
        public static List<SyncProfileVO> ListSyncProfiles()
        {
            try
            {
                return SyncServerDO.ListSyncProfiles();
            }
            catch (Exception ex)
            {                
                throw new Exception("Error in ListSyncProfiles()!", ex);
            }
        }

        public static string GetSyncProfileScript(Int64 pProfileId, Boolean pUseForSync)
        {
            try
            {
                return SyncServerDO.GetSyncProfileScript(pProfileId, pUseForSync);
            }
            catch (Exception ex)
            {
                throw new Exception("Error in GetSyncProfileScript()!", ex);
            }
        }

        public static DateTime? GetLastSyncDateForUser(Guid pUserId)
        {
            return SyncServerDO.GetLastSyncDateForUser(pUserId);
        }

        public static List<Guid> GetClientsToDelete()
        {
            return SyncServerDO.GetClientsToDelete();
        }

        public static Boolean ClientDelete(Guid pClientId)
        {
            return SyncServerDO.ClientDelete(pClientId);
        }
        #region fileok

        public static List<BinaryFileInfoWithData> ListBinaryFiles(List<Guid> pFileIds)
        {
            return SyncServerDO.ListBinaryFiles(pFileIds);
        }
        /// <summary>
        /// Returns a single binary file with its data.
        /// </summary>
        public static BinaryFileInfoWithData GetBinaryFile(Guid pFileId)
        {
            // Reuses the list lookup with a single id and yields the first entry, or the type's
            // default when nothing is found.
            return ListBinaryFiles(new List<Guid> {pFileId}).FirstOrDefault();
        }
        #endregion


        #region Csomag készítés

        public static Guid CreateScriptPackage(Guid pClientId, string unzippedScript, string packageType)
        {
            // The script is compressed once here, and the uncompressed text is passed along only
            // so that its GO lines can be counted later.
            var zippedData = ZipHelper.CompressString(unzippedScript);
            return CreateScriptPackageForAT(pClientId, unzippedScript, zippedData, packageType);
        }

        /// <summary>
        /// Saves a custom script package for the client, split into chunks if needed.
        /// </summary>
        static Guid CreateScriptPackageForAT(Guid pClientId, string unzippedScript, byte[] zippedData, string packageType)
        {
            try
            {
                Guid packageId;
                // Creates the package row first, because every saved part below is attached to the
                // id returned through the out parameter.
                SyncServerDO.PackageSave(pClientId, out packageId, packageType);
                int chunkSize = SyncServerDO.GetClientChunkSize(pClientId);
                // make chunks if needed
                if (chunkSize > 0 && zippedData.Length > chunkSize)
                    ProcessGenerationDO.SplitAndSaveStream(zippedData, chunkSize, packageId);
                else
                {
                    // or just save the package
                    SyncServerDO.SaveClientSyncPackagePart(zippedData, packageId);
                }
                // Marks the package generated only after all its parts are stored, recording the
                // number of GO separators as the statement count.
                SyncServerDO.PackageSave_Generated(packageId, CountStatementsInScript(unzippedScript));

                return packageId;
            }
            catch (Exception ex)
            {
                throw new Exception("CreateScriptPackageForAT: Error while creating a custom script package for AT!", ex);
            }
        }

        /// <summary>
        /// Counts lines that consist of a single GO word.
        /// </summary>
        private static int CountStatementsInScript(string script)
        {
            int i = 0;
            // Splitting on '\r' and '\n' separately turns "\r\n" into an empty entry, which never
            // matches, so line-ending style does not affect the count.
            foreach (var line in script.Split(new[] {'\r', '\n'}))
            {
                // The comparison ignores case but requires the whole line to be the word. For
                // "a\r\nGO\r\nb\ngo" the count is 2, while " GO" with a leading space is not
                // counted.
                if (String.Compare(line, "go", true) == 0)
                    i++;
            }
            return i;
        }


        /// <summary>
        /// Adds a package request to the processing system.
        /// </summary>
        public static void RequestPackageGeneration(Guid pClientId, string pRequestHost)
        {
            SyncServerDO.RequestPackageGeneration(pClientId, pRequestHost);
        }

        /// <summary>
        /// Generates the packages for the pending package requests.
        /// </summary>
        public static void GenerateRequestedPackages(CancellationToken cancellationToken)
        {
            Log.Information("GenerateRequestedPackages STARTED");            
            // Az összes kérés (több kérés is lehet pár ClientId-re)
            List<PackageBO> requests = SyncServerDO.ListRequestedPackages();
            Log.Information("GenerateRequestedPackages {Count} requests", requests.Count);
            // Returns before the geounit refresh when there is nothing to do or cancellation was
            // already requested.
            if (requests.Count == 0 || cancellationToken.IsCancellationRequested) {
                return;
            }

            // A max időbélyeg közös a szűrt kérésekre is
            DateTime maxLastChange = requests.Max(p => p.MaxLastChangeProcessed);
            Log.Information("GenerateRequestedPackages ensure regions {MaxLastChange} requests", maxLastChange);
            // ensure required geounits (adds new to existing ones) 
            DateTime? geounitsGenerateResult = null;
            int attempt = 1;
            // At most three attempts, each failure followed by a one-second pause. Both a thrown
            // exception and a null result advance the counter; cancellation stops the retries.
            while (!geounitsGenerateResult.HasValue && attempt < 4 && !cancellationToken.IsCancellationRequested) {
                try {
                    // Passing false runs the pregeneration procedure without requesting packages.
                    // Its output LASTCHANGE_PROCESSED date becomes the shared upper time bound for
                    // every client below.
                    geounitsGenerateResult = ProcessGenerationDO.GenerateGeounits(false);
                }
                catch (Exception ex) {
                    Log.Warning(ex, "Unable to refresh geounits, attempt {attempt}", attempt);
                }

                if (!geounitsGenerateResult.HasValue) {
                    attempt++;
                    System.Threading.Thread.Sleep(1000);
                }
            }
            // Reached when all three attempts failed or cancellation stopped the retries. No
            // package is generated without a cut-off date.
            if (!geounitsGenerateResult.HasValue) { 
                Log.Error("GenerateRequestedPackages FAILED, geounit refresh failed, could not continue generating packages");
                return;
            }
            

            // A request is handled only when no other request of the same client has a smaller
            // SeqNo. With SeqNo 5 and 7 for one client, only 5 starts generation. Two requests
            // with equal lowest SeqNo would both pass and run generation twice for that client.
            foreach (PackageBO package in requests)
            {
                // Cancellation is checked before each request, so a client whose generation has
                // already started is finished before the method stops.
                if (cancellationToken.IsCancellationRequested) {
                    return;
                }

                // csak a legkisebb SEQNO-t generáljuk le
                if (!requests.Any(pkg => (pkg.ClientId == package.ClientId) && (pkg.SeqNo < package.SeqNo)))
                {
                    Log.Information("GenerateRequestedPackages Generating Package SEQNO = {0} for LOGIN = {1}", package.SeqNo, package.LoginName);
                    try
                    {
                        // A failure for one client is logged and the loop moves on to the
                        // remaining requests.
                        ProcessGenerationDO.GeneratePackagesForSingleClient(package.ClientId, geounitsGenerateResult.Value, package.RequestHost);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "GenerateRequestedPackages Generating Package SEQNO = {0} for LOGIN = {1} FAILED", package.SeqNo, package.LoginName);
                    }
                }
            }
            Log.Information("GenerateRequestedPackages FINISHED");
        }

        #endregion

        public static void SaveClient(Guid pClientId, string pLogin, Guid pUserId, Boolean pEnableSync, Boolean pEnableDownload, Int64 pSyncProfileId)
        {
            // Arguments are forwarded in the order the data-layer method expects, which differs
            // from this method's own parameter order.
            SyncServerDO.SaveClient(pClientId, pLogin, pUserId, pEnableDownload, pEnableSync, pSyncProfileId);
        }

        /// <summary>
        /// Az adatbázisból törli a pClientId-nak megfelelő client-t
        /// </summary>
        public static void DropClient(Guid pClientId)
        {
            SyncServerDO.DropClient(pClientId);
        }

        public static void DeleteClientLogically(Guid pClientId, Boolean pDeleteData)
        {
            SyncServerDO.DeleteClientLogically(pClientId, pDeleteData);
        }

        /// <summary>
        /// Az adatbázisban enable-lja a paraméterként kapott client-t.
        /// </summary>
        public static void EnableClient(Guid pClientId)
        {
            SyncServerDO.EnableClient(pClientId);
        }

        /// <summary>
        /// Az adatbázisban disable-lja a paraméterként kapott client-t
        /// </summary>
        public static void DisableClient(Guid pClientId)
        {
            SyncServerDO.DisableClient(pClientId);
        }

        /// <summary>
        /// Beállítja a client syncelhetőségének kezdő- és végdátumát.
        /// </summary>
        /// <param name="pClientId">ClientId</param>
        /// <param name="pSyncAllowedFrom">Kezdődátum</param>
        /// <param name="pSyncAllowedTo">Végdátum</param>
        /// <returns>Eredményül visszakapjuk a client azonosítóját.</returns>
        public static Guid? SetSyncDatesForClient(Guid? pClientId, Guid? pUserId, DateTime? pSyncAllowedFrom, DateTime? pSyncAllowedTo)
        {
            return SyncServerDO.SetSyncDatesForClient(pClientId, pUserId, pSyncAllowedFrom, pSyncAllowedTo);
        }

        /// <summary>
        /// Feltölti client adatait a T_0002_DISTRICT_FORAT táblában.
        /// </summary>
        public static void FillDistrictDataForClient(Guid pClientId)
        {
            SyncServerDO.FillDistrictDataForClient(pClientId);
        }

        /// <summary>
        /// Applies defaults in a fixed order: chunk size (100000 unless given), the 'INCR' sync
        /// method that StartPackageRequestGeneration filters on, enabling, and finally a
        /// parametrization window from the backup date to DateTime.MaxValue.
        /// </summary>
        public static void SetDefaultParametrizationForClient(Guid pClientId, String pLogin, DateTime pMainDBBackupDate, int chunkSize = 100000)
        {
            SyncServerDO.SetClientChunkSize(pClientId, chunkSize);
            SyncServerDO.SetClientSyncMethod(pClientId, "INCR");
            EnableClient(pClientId);
            SyncServerDO.SetParametrizationForClient(pClientId, pLogin, pMainDBBackupDate, DateTime.MaxValue, true);
        }
    }
}
