using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text;
using Welvolor.Helper.Compression;
using welvolor.dalnetix.Communication.Messages.Package;
using TelsaVio.Data.Sql;
using Seltevan.dalnetix.Communication.Synchronization;
using Microsoft.Data.SqlClient;
using SqlHelper = TelsaVio.Data.Sql.SqlHelper;

namespace Welvolor.Dalnetix.Server.Data.Sql
{
    public static class ProcessGenerationDO
    {
        static readonly Serilog.ILogger Log = Serilog.Log.ForContext(typeof(ProcessGenerationDO));
        /// <summary>
        /// Each name gets the table name appended; these columns are renamed to the "_0001" suffix
        /// in generated scripts.
        /// </summary>
        static readonly string[] BaseSyncColumns = { "CHANGEUSER", "CHANGEDATE", "ADDUSER", "ADDDATE", "LOCKUSER", "LOCKDATE", "LOCKED", "FLAG", "ORIGIN" };
        /// <summary>
        /// 3 * 1024 * 1024 = 3,145,728 bytes. Used only when a client's chunk size is 0.
        /// </summary>
        static readonly Int64 MAXSEGSIZE = 3 * 1024 * 1024;    // This file size will be one chunk of the package
        /// <summary>
        /// 50 * 1024 * 1024 = 52,428,800 bytes, compared with the uncompressed script file.
        /// </summary>
        const long ZipInMemoryFileSize = 50 * 1024 * 1024; // gzipping under file size will be done in memory, above will be done in the filesystem with a temporary file

        /// <summary>
        /// Ez a procedura előállítja a csomagokat. A csomagok összeállításához kell a kliens
        /// azonosítója egyes csomagok kézbesítésével kapcsolatos authentikációhoz, egy időbélyeg
        /// amely a lekérdezés felső időhatára ameddig a változásokat csomagolja, és az elérési
        /// szabályokat tartalmazó könyvtár.
        /// 
        /// A generálás menete:
        /// 1. generáljuk a csomagok elemeit, ebben az esetben nem lesz kiemelt SEQNO, mert még csak tervezett csomagokról van szó
        /// Az eljárás meghívásával automatikusan fellépő SEQNO fog nem elfogadottnak látszani a szövegfájlban (kivéve ha nem az első csomag), mivel korábban létrejöhetett csomag amelyet nem tudtunk elküldeni a kliensnek!
        /// 2. készítünk egy csomag fejlécet ami hivatkozik az előzőekben létrehozott elemekre
        /// 3. lekérdezzük a létrehozott csomagokat, ami tartalmaz egy szűrést a kliens azonosítójára, ezzel minden elem a helyére kerül (ebben a sorrendben)
        /// 3B.       összeállítjuk a scriptünket (visszakeressük az elemek GUID azonosítója alapján, ütközés nem lehetséges mivel generálás elején nem volt ilyen csomag fejben)
        /// 3B.       csomagoljuk a scriptet
        /// 3B.       szegmentáljuk adatbázisba
        /// 3C.       csomag statusza -> kész
        /// 
        /// Megjegyzés:
        /// - "A" jelű csomagnak magas a SEQNO-ja
        /// - Ez alapján "B", "C" jelű csomagok nem élvezik a magas SEQNO-t
        /// - "B", "C" jelű csomagok még azonos időben kerülhetnek előállításra, ebben az esetben még nem SEQNO-sak
        /// - Az "A" csomag előállításakor viszont előre SEQNO-t kap --> SEQNO sose lesz gond!!
        /// </summary>
        public static void GeneratePackagesForSingleClient(Guid pClientId, DateTime LASTCHANGE_PROCESSED, string pRequestHost = null)
        {
            var pList = new List<SqlParameter>();      // inputnak
            pList.Add(SqlHelper.createSqlParameter("@ID_9501_CLIENT", SqlDbType.UniqueIdentifier, pClientId));
            pList.Add(SqlHelper.createSqlParameter("@LASTCHANGE_PROCESSED", SqlDbType.DateTime, LASTCHANGE_PROCESSED));
            // The host parameter is left out entirely when null rather than sent as NULL.
            if (pRequestHost != null) {
                pList.Add(SqlHelper.createSqlParameter("@REQUESTEDHOST_9505", SqlDbType.NVarChar, -1, pRequestHost));    
            }
            
            Log.Information("<!-- START CREATING -->");
            // Generation can run long, hence the 600-second timeout.
            SqlHelper.ExecuteNonQuery("psync_GenerateBeList_for_Client_INC", pList, CommandType.StoredProcedure, 600);
            Log.Information("<!-- CREATING FINISHED -->");

            SqlParameter[] p = new SqlParameter[] { SqlHelper.createSqlParameter("@ID_9501_CLIENT", SqlDbType.UniqueIdentifier, pClientId) };
            DataSet ds = TelsaVio.Data.Sql.SqlHelper.ExecuteDataset("psync_List_All_Created_Packages_For_Client", p, CommandType.StoredProcedure, 300);
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Every created package of the client is generated in dataset order. An exception
                // stops the remaining ones, because GeneratePackageForClient rethrows.
                for (int n=0; n < ds.Tables[0].Rows.Count; n++) {
                    var pPackage = ds.Tables[0].Rows[n];
                    Log.Information("<!-- START GENERATING -->");
                    GeneratePackageForClient(pClientId, (Guid)pPackage["ID_9505"]);
                    Log.Information("<!-- GENERATING FINISHED --> ");
                }
            }
        }

        /// <summary>
        /// Szinkron script készítése a csomaghoz
        /// </summary>
        /// <param name="sypa">Csomag ID-ja</param>
        private static Boolean GenerateSyncScriptFile(Guid sypa, Int32 chunkSize)
        {
            // Both temp files are created up front and deleted in finally, even when only the
            // in-memory path runs.
            var scriptFileName = Path.GetTempFileName();
            var zippedFileName = Path.GetTempFileName();
            try
            {
                //read BeTypes sorted list
                DataSet dsBeTypes = SyncServerDO.GetSortedBETypeSyncList(sypa);
                // Returning false leaves the package status unchanged.
                if (dsBeTypes.Tables.Count < 1 || dsBeTypes.Tables[0].Rows.Count == 0)
                {
                    Log.Error("Sorted BeTypes List not exists for package: {Id} !!!", sypa);
                    return false;
                }
                // ordernumber alapján sorbarendezve kikeresem a 
                // client-en létrejött elemeket, ezzel garantálva a sorrendiséget
                var syncTables = new List<SyncTable>();
                for (var i = 0; i < dsBeTypes.Tables[0].Rows.Count; i++) {
                    syncTables.Add(new SyncTable {
                        Id = Convert.ToInt32(dsBeTypes.Tables[0].Rows[i]["ID_0002"]),
                        Order = Convert.ToInt32(dsBeTypes.Tables[0].Rows[i]["ORDERNUMBER_9701"])
                    });
                }
                using (var scriptFile = new StreamWriter(scriptFileName, false, Encoding.Unicode))
                {
                    // ORDERNUMBER order keeps the script's table sequence. OrderBy is stable, so
                    // ties keep dataset order.
                    foreach (var syncTable in syncTables.OrderBy(b => b.Order))
                    {                
                        using (var reader = SyncServerDO.GetClientCreatedItemsForPackage(syncTable.Id, sypa)) {
                            // An empty first result abandons the whole package, not just this
                            // type. The partial script is deleted in finally.
                            if (!reader.Read()) {
                                return false;
                            }
                            
                            // The first result set carries the base table name. The rows follow in
                            // the next result set.
                            var baseTable = reader[0].ToString();
                            if (baseTable.Length == 0) {
                                throw new Exception($"Error on find base table for beType: {syncTable.Id}");
                            }
                            
                            // follows the base tables data
                            reader.NextResult();
                            if (reader.HasRows) {
                                GenerateSyncScript(reader, baseTable, scriptFile);        
                            } else {
                                Log.Warning("Item/s of type [{BeType}] in SYNC DB has no corresponding records in base DB!! Tip: You have deleted records in BASE DB", syncTable.Id);
                            }
                        }                
                    }
                    scriptFile.Close();
                }

                Log.Debug("Delete possible previously created chunks for the same package");
                // Old parts are removed before saving, so regenerating a package does not append
                // to earlier chunks.
                SyncServerDO.DeleteClientItemsForPackage(sypa);
                if (new FileInfo(scriptFileName).Length < ZipInMemoryFileSize) {
                    Log.Debug("Gzipping file in memory");
                    using var stream = GZipHelper.Compress(scriptFileName);
                    return SplitAndSaveStream(stream, chunkSize, sypa);                
                } else {
                    Log.Debug("Gzipping file at filesystem");
                    GZipHelper.Compress(scriptFileName, zippedFileName);
                    return SplitAndSaveFile(zippedFileName, chunkSize, sypa);
                }
            }
            finally
            {
                File.Delete(scriptFileName);
                File.Delete(zippedFileName);
            }
        }

        static void GenerateSyncScript(SqlDataReader pReader, string pTableName, StreamWriter pScriptFile) {
            if (!pReader.HasRows) {
                return;
            }

            // Takes characters 1 to 4 of the table name, so names shorter than 5 characters throw.
            // Example: "X1234..." gives "_1234".
            string prefix = "_" + pTableName.Substring(1, 4);
            List<string> syncColumns = BaseSyncColumns.Select(c => c + pTableName).ToList();

            DataTable schemaTable = pReader.GetSchemaTable();
            var columns = new string[schemaTable.Rows.Count];
            for (int i = 0; i < schemaTable.Rows.Count; ++i)
            {
                columns[i] = schemaTable.Rows[i]["ColumnName"].ToString();

                // replace with EX's postfix
                if (syncColumns.Contains(columns[i]))
                {
                    // Replace swaps every occurrence of the prefix in the column name, not just
                    // the suffix.
                    columns[i] = columns[i].Replace(prefix, "_0001");
                }
            }

            while (pReader.Read()) {
                // One script line per row.
                pScriptFile.WriteLine(BaseDO.GenerateSaveSync(pReader, pTableName, columns));
            }
        }

        private static Boolean SplitAndSaveFile(string fileName, int segmentSize, Guid sypaID)
        {
            using var fileToBeSplitted = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            return SplitAndSaveStream(fileToBeSplitted, segmentSize, sypaID);
        }
        
         
        /// <summary>
        /// The stream must be seekable, because Position and Length drive the loop. A negative
        /// segment size fails at buffer allocation.
        /// </summary>
        static Boolean SplitAndSaveStream(Stream fileStream, int segmentSize, Guid sypaID)
        {
            if (segmentSize == 0) {
                segmentSize = Convert.ToInt32(MAXSEGSIZE);
            }

            Log.Debug($"Spliting file to chunks by: {segmentSize}");
            byte[] buffer = new byte[segmentSize];
            try
            {
                while (fileStream.Position < fileStream.Length)
                {
                    Log.Verbose("Reading package chunk");
                    int transferedBytes = fileStream.Read(buffer, 0, segmentSize);
                    if (transferedBytes <= 0)
                        break;

                    // The last chunk is trimmed so the stored part has its exact length. Example:
                    // 7,000,000 bytes at 3,145,728 gives 3,145,728, 3,145,728 and 708,544.
                    if (transferedBytes < buffer.Length)
                    {
                        var buffer2 = new byte[transferedBytes];
                        Array.Copy(buffer, buffer2, transferedBytes);
                        buffer = buffer2;
                    }
                    Log.Verbose("Saving chunk to database");
                    SyncServerDO.SaveClientSyncPackagePart(buffer, sypaID);
                }
            }
            catch (Exception ex)
            {
                // Parts saved before the failure stay in the database.
                Log.Error(ex, "Package save failed");
                return false;
            }

            Log.Debug("Package saving succeeded");
            return true;
        }        
        
        /// <summary>
        /// Segment size 0 falls back to MAXSEGSIZE, as in the stream overload.
        /// </summary>
        public static void SplitAndSaveStream(byte[] data, int segmentSize, Guid sypaId) {
            using (var ms = new MemoryStream(data)) {
                if (!SplitAndSaveStream(ms, segmentSize, sypaId)) {
                    throw new IOException($"Saving package parts failed for package: {sypaId}");
                }
            }
        }

        /// <summary>
        /// Egy csomag generálása adott kliensnek
        /// </summary>
        public static Boolean GeneratePackageForClient(Guid pClientId, Guid pPackageId)
        {
            try {
                // Chunk size comes from the client's own settings.
                Boolean DONE = GenerateSyncScriptFile(pPackageId, SyncServerDO.GetClientChunkSize(pClientId));
                // Status becomes Generated only when the script was built and every chunk saved.
                if (DONE)                
                    // SYNC_PACKAGE státusz: SYPA_GENERATED
                    PackageDO.PackageSaveStatus(pPackageId, PackageBO.Statuses.Generated);
                return DONE;
            }
            catch (Exception ex) {  
                // Logged here, then rethrown unchanged to the caller.
                Log.Error(ex, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Az aktív klienseknek (amiknél engedélyezett a szinkronizálás és hibátlanok a paraméterek) kérés csomagot
        /// küld ha original host mező üres, vagy szereplő hoszt string.
        /// </summary>
        /// <param name="pRequestHost">Hoszt név, ahonnan a csomagkérés érkezett: ha null, akkor bárki kérheti 
        /// és bárki kiolvashatja. Ha nem null, akkor csak a kliens (kérő) és a megnevezett host számolhat be
        /// státuszt a csomag előállításával kapcsolatban.</param>
        public static void StartPackageRequestGeneration(string pRequestHost) {
            try {
                DataSet dsClients = TelsaVio.Data.Sql.SqlHelper.ExecuteDataset("proc_T9501_CLIENT_list", null, CommandType.StoredProcedure, 300);
                if (dsClients.Tables.Count == 0) {
                    return;
                }
                
                // 1C. Ha client beállított SYNCMETHOD INCR és ENABLESYNC 1 akkor lefutattjuk neki a kérést létrehozó proceduát
                DataView viewUsers = new DataView(dsClients.Tables[0]);
                // Only clients with sync enabled and the "INCR" method get a request.
                viewUsers.RowFilter = "(ENABLESYNC_9501 = 1) AND (SYNCMETHOD_9501 = 'INCR')";
                
                if (viewUsers.Count > 0) {
                    for (int i = 0; i < viewUsers.Count; i++) {
                        try {
                            // csomag kérés a komplett szerverparaméterezés szerint
                            Log.Information("-== START ==-: LOGIN={" + viewUsers[i].Row["LOGIN_0090"]?.ToString() + "} CLIENTID={" + viewUsers[i].Row["ID_9501"]?.ToString() + "}  ");
                            SyncServerDO.RequestPackageGeneration((Guid) viewUsers[i].Row["ID_9501"], pRequestHost);
                            Log.Information("-++  END  ++- ");
                        } catch (Exception ex) {
                            Log.Error(ex, "Error on generating package request: clientid=\"" + viewUsers[i].Row["ID_9501"]?.ToString() + "\" login=\"" + viewUsers[i].Row["LOGIN_0090"]?.ToString() + "\" ");
                        }
                    }
                }
            } catch (Exception ex) {
                Log.Error(ex, ex.Message);
            }
        }

        /// <summary>
        /// Override procedure that works on a full region.
        /// </summary>
        /// <param name="generatePackages">If true, just after evaluating region IDs, packages will be requested for clients 
        /// that reference the regions</param>
        /// <returns>NULL for no geounit recalculation. Date of process for recalculation</returns>
        public static DateTime? GenerateGeounits(Boolean generatePackages) {
            var p = new List<SqlParameter>
            {
                SqlHelper.createSqlParameter("@GeneratePackages", SqlDbType.Bit, generatePackages),
                SqlHelper.createSqlParameter("@LASTCHANGE_PROCESSED", ParameterDirection.Output, SqlDbType.DateTime, null)
            };

            SqlHelper.ExecuteNonQuery("psync_PregenerateIncrementProcess", p, CommandType.StoredProcedure, 300);

            // Index 1 is the output parameter, so the list order matters. DBNull turns into null
            // through "as".
            return p[1].Value as DateTime?;
        }
        
        /// <summary>
        /// Pairs a type id with its ORDERNUMBER for sorting.
        /// </summary>
        class SyncTable
        {
            public int Id { get; set; }
            public int Order { get; set; }
        }
    }
}
