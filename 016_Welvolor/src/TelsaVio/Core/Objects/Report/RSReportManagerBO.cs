/*
 * Turns report list entries into report descriptors and, for local reports, reads the RDL
 * definition so its datasets can be run against SQL Server. loadRSReports walks each named list.
 * It writes local definitions into a cache folder or records server path, URL and credential name
 * for remote ones. It then substitutes the %Territory% placeholder, roots relative local paths and
 * attaches credentials, in that order. LoadReportDefinition parses data sources, parameters,
 * datasets and parameter dependencies from the RDL file through a namespace manager kept in a
 * field. The fetch methods resolve a dataset's connection string, bind report parameter values to
 * SQL parameters and fill a DataSet, which also feeds parameter valid and default value lists.
 */
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Report;
using System;
using System.Xml;
using System.IO;
using System.Reflection;
using welvolor.dalnetix.Core.Values.Report;
using welvolor.dalnetix.Core.Objects.Report;
using System.Linq;
using Microsoft.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Data;
using Serilog;
using System.Threading.Tasks;
using welvolor.Common.Utils;

namespace TelsaVio.Core.Objects.Report
{
    /// <summary>
    /// Callers normally reach it through the static Instance, so Territory, WellKnownDataSources
    /// and the namespace manager field are shared by every caller of that object.
    /// </summary>
    public class RSReportManagerBO
    {
        /// <summary>
        /// Namespace URIs of the three RDL schema versions the parsers recognise. Each gets its own
        /// prefix below, because XPath queries can only match namespaced elements through an
        /// explicit prefix, not a default namespace.
        /// </summary>
        private const string default_rdl_namespace_uri = "http://schemas.microsoft.com/sqlserver/reporting/2005/01/reportdefinition";
        private const string default_rdl_namespace_uri_2008 = "http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition";
        private const string default_rdl_namespace_uri_2010 = "http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition";
        /// <summary>
        /// Prefixes bound to the URIs above in _nsmgr; createQualifiedElementName joins one of them
        /// with an element name.
        /// </summary>
        private const string default_rdl_namespace_prefix_alias = "myrs";
        private const string default_rdl_namespace_prefix_alias_2008 = "myrs_2008";
        private const string default_rdl_namespace_prefix_alias_2010 = "myrs_2010";

        /// <summary>
        /// Replaced by loadReportDefinitionInternal for every parsed file and read by
        /// loadDataSources, loadReportParameters and loadDataSets. Those three therefore only work
        /// once it has been set for the document they are given.
        /// </summary>
        private XmlNamespaceManager _nsmgr;

        public UserVO DataOwner { get; set; }
        public System.Globalization.CultureInfo CultureInfo { get; set; }

        /// <summary>
        /// Backing field for Instance; stays null until the getter first runs.
        /// </summary>
        private static RSReportManagerBO _instance = null;
        public static RSReportManagerBO Instance
        {
            get
            {
                // Lazy creation with a plain null check and no lock: the first read creates the
                // object and later reads return the same one.
                if (_instance == null)
                {
                    _instance = new RSReportManagerBO();
                }
                return RSReportManagerBO._instance;
            }
        }

        /// <summary>
        /// Comma-separated Type.Member tokens. This one and the org-structure one carry four tokens
        /// each, and the others end after the action token.
        /// </summary>
        public const string RoleDefinitionWinClientReportsView = "ApplicationType.WinClient,SectionType.Reports,ActionType.View,ApplicationInstanceType.Other";

        public const string RoleDefinitionWinClientOrgStructureViewReport = "ApplicationType.WinClient,SectionType.OrgStructure,ActionType.ViewReport,ApplicationInstanceType.Other";
        public const string RoleDefinitionWinClientPersonDetailViewReport = "ApplicationType.WinClient,SectionType.PersonDetail,ActionType.ViewReport";
        public const string RoleDefinitionWinClientInstitutionDetailViewReport = "ApplicationType.WinClient,SectionType.InstitutionDetail,ActionType.ViewReport";
        public const string RoleDefinitionWinClientPlannerViewReport = "ApplicationType.WinClient,SectionType.Planner,ActionType.ViewReport";
        public const string RoleDefinitionWinClientExpenseDiaryViewReport = "ApplicationType.WinClient,SectionType.ExpenseDiary,ActionType.ViewReport";
        public const string RoleDefinitionWinClientWarehouseViewReport = "ApplicationType.WinClient,SectionType.Warehouse,ActionType.ViewReport";

        public const string RoleDefinitionWinClientPlannerViewReportTab = "ApplicationType.WinClient,SectionType.Planner,ActionType.ViewReportTab";

        /// <summary>
        /// Each tuple pairs a key in pReports.ReportList with the report lists to load under it.
        /// Reports built for one key go into loadedReports, so a later key that names the same
        /// report key reuses the same RSReportVO object instead of writing it out again. The
        /// post-processing steps run once over all collected reports after every list is loaded.
        /// </summary>
        public void loadRSReports(RSReportsVO pReports, params Tuple<string, List<ReportListVO>>[] lists)
        {
            // Accumulates the reports returned for every key and is passed back into each further
            // load as the pool of already built reports.
            List<RSReportVO> loadedReports = new List<RSReportVO>();
            foreach (var item in lists)
            {
                // The returned list excludes subreports, so placeholder substitution, path rooting
                // and credential binding below never touch them.
                var loaded = this.loadReportListsInternal(pReports, item.Item1, item.Item2, loadedReports);
                loadedReports.AddRange(loaded);
            }

            // Territory defaults to String.Empty, so substitution only happens after a caller sets
            // a non-empty value.
            if (this.Territory.Length > 0)
            {

                var replacePlaceholders = new Dictionary<string, string>();
                replacePlaceholders.Add(nameof(this.Territory), this.Territory);

                // The key is the property name, so the text searched for is %Territory%. With
                // Territory "DE", a path "Reports/%Territory%/Sales" becomes "Reports/DE/Sales".
                this.replacePlaceholders(pReports, replacePlaceholders, loadedReports);
            }

            //make local report paths absolute
            this.makeAbsoluteReportPaths(pReports, loadedReports);

            //bind credentials to server reports
            this.bindServerCredentials(pReports, loadedReports);
        }

        /// <summary>
        /// Flattens the report lists into standard reports and turns each supported type into an
        /// RSReportVO. Local types are written to disk and remote types get server settings. The
        /// result is stored in pReports.ReportList[key] by StandardReport.Id. processedReportList
        /// is only searched, never modified, here.
        /// </summary>
        private List<RSReportVO> loadReportListsInternal(RSReportsVO pReports, string key, List<ReportListVO> reportLists, List<RSReportVO> processedReportList)
        {
            Dictionary<Guid, List<ReportGroupVO>> OwnerGroupsDict = new Dictionary<Guid, List<ReportGroupVO>>();
            Dictionary<Guid, List<StandardReportVO>> OwnerStandardReportDict = new Dictionary<Guid, List<StandardReportVO>>();
            Dictionary<Guid, StandardReportVO> AllStdRepDict = new Dictionary<Guid, StandardReportVO>();

            // Of the three dictionaries it fills, only AllStdRepDict is read afterwards in this
            // method.
            ReportListBO.RecursiveListLoad(reportLists, OwnerGroupsDict, OwnerStandardReportDict, AllStdRepDict);

            // Any earlier entry under the same key is replaced by a fresh dictionary.
            pReports.ReportList[key] = new Dictionary<Guid, RSReportVO>();
            foreach (var kvp in AllStdRepDict)
            {
                // Matching is by ReportKey. A report already built for an earlier key is reused as
                // is: no file is rewritten and no credentials are added again.
                var rsReport = processedReportList.FirstOrDefault(r => r.ReportKey == kvp.Value.Key);
                if (rsReport is null)
                {
                    StandardReportVO stdReport = kvp.Value;
                    // Any other type key is skipped, so it appears in neither the result nor the
                    // report list.
                    if (stdReport.Type.TypeKey != "RT_LOCAL_RS" && stdReport.Type.TypeKey != "RT_REP_SERVICES" && stdReport.Type.TypeKey != "RT_LOCAL_HTML" && stdReport.Type.TypeKey != "RT_LOCAL_PERSON" && stdReport.Type.TypeKey != "RT_LOCAL_INSTITUTION" && stdReport.Type.TypeKey != "RT_REP_MOBILEREPORT" && stdReport.Type.TypeKey != "RT_DASHBOARD_PAGE")
                        continue;

                    rsReport = new RSReportVO();
                    // The report name becomes the caption stored under the empty-string key.
                    rsReport.Captions.Add("", stdReport.Name);
                    // Descriptions are rebuilt from DescInfo, keyed by the name of each
                    // description's key.
                    rsReport.Descriptions.Clear();
                    foreach (var desc in stdReport.DescInfo.Descriptions)
                    {
                        rsReport.Descriptions.Add(desc.Key.Name, desc.Value);
                    }
                    rsReport.ReportKey = stdReport.Key;
                    rsReport.StandardReport = stdReport;
                    // The four local types are rendered from a definition file on this machine.
                    if (stdReport.Type.TypeKey == "RT_LOCAL_RS" || stdReport.Type.TypeKey == "RT_LOCAL_HTML" || stdReport.Type.TypeKey == "RT_LOCAL_PERSON" || stdReport.Type.TypeKey == "RT_LOCAL_INSTITUTION")
                    {
                        rsReport.ProcessingMode = RSReportVO.ReportProcessingMode.Local;
                        RSLocalReportVO localReport = new RSLocalReportVO();
                        string LocalReportCacheFolder = pReports.LocalReportCacheFolder;
                        // A relative cache folder is resolved against the executing assembly's
                        // directory. For example, "Cache" next to an assembly in C:\App becomes
                        // C:\App\Cache.
                        if (!Path.IsPathRooted(LocalReportCacheFolder))
                        {
                            LocalReportCacheFolder = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), LocalReportCacheFolder);
                        }
                        // The folder must exist before File.CreateText, which does not create
                        // directories.
                        if (!Directory.Exists(LocalReportCacheFolder))
                        {
                            Directory.CreateDirectory(LocalReportCacheFolder);
                        }
                        // The file name is the report key with no extension added, so report key
                        // "Sales" becomes <cache>\Sales. GetFullPath makes the stored path rooted.
                        localReport.ReportPath = Path.Combine(Path.GetFullPath(LocalReportCacheFolder), stdReport.Key);
                        // An IOException during the write is swallowed. The report still gets this
                        // path, so it may point at a stale or missing file.
                        try
                        {
                            using (StreamWriter outputFile = File.CreateText(localReport.ReportPath))
                            {
                                outputFile.Write(stdReport.Data);
                            }
                        }
                        catch (IOException ex)
                        { }
                        // HTML reports are additionally unpacked by CompressedContentHelper into
                        // LocalReportHtmlFolder.
                        if (stdReport.Type.TypeKey == "RT_LOCAL_HTML")
                        {
                            CompressedContentHelper.Decompress(new StandardReportBO(stdReport), pReports.LocalReportHtmlFolder);
                        }
                        // Subreports get a second copy with an .rdlc extension beside the first.
                        // Path.ChangeExtension on "<cache>\Sales" yields "<cache>\Sales.rdlc".
                        if (stdReport.IsSubreport)
                        {
                            var subreportRDLCPath = Path.ChangeExtension(localReport.ReportPath, "rdlc");
                            try
                            {
                                using (StreamWriter outputFile = File.CreateText(subreportRDLCPath))
                                {
                                    outputFile.Write(stdReport.Data);
                                }
                            }
                            catch (IOException ex)
                            { }
                        }
                        rsReport.LocalReport = localReport;
                    }
                    // The three remote types are rendered by a report server; only the path,
                    // server URL and credential name are kept here.
                    if (stdReport.Type.TypeKey == "RT_REP_SERVICES" || stdReport.Type.TypeKey == "RT_REP_MOBILEREPORT" || stdReport.Type.TypeKey == "RT_DASHBOARD_PAGE")
                    {
                        rsReport.ProcessingMode = RSReportVO.ReportProcessingMode.Remote;
                        RSServerReportVO serverReport = new RSServerReportVO();
                        serverReport.ReportPath = stdReport.RSReportPath;
                        // Without an RSSetting both ReportServerUrl and CredentialsName stay null,
                        // and bindServerCredentials later skips the report.
                        serverReport.ReportServerUrl = stdReport.RSSetting == null ? null : new Uri(stdReport.RSSetting?.ServerUrl);
                        serverReport.CredentialsName = stdReport.RSSetting?.Name;
                        // Credentials are stored once per setting name. The first report that uses
                        // a name supplies the encoded values, and later reports with the same name
                        // only reference it.
                        if (stdReport.RSSetting != null && !pReports.CredentialsDictionary.ContainsKey(stdReport.RSSetting.Name))
                        {
                            var rsCredentials = new RSServerCredentialsVO();
                            rsCredentials.Key = stdReport.RSSetting?.Name;
                            rsCredentials.EncryptedUserName = stdReport.RSSetting?.UserEncoded;
                            rsCredentials.EncryptedPassword = stdReport.RSSetting?.PwdEncoded;
                            rsCredentials.EncryptedDomain = stdReport.RSSetting?.DomainEncoded;
                            pReports.CredentialsDictionary.Add(rsCredentials.Key, rsCredentials);

                        }
                        rsReport.ServerReport = serverReport;
                    }
                }
                // Subreports are built and written to disk but never added to the list, so they
                // are neither returned nor shown under the key.
                if (!rsReport.StandardReport.IsSubreport)
                {
                    pReports.ReportList[key].Add(rsReport.StandardReport.Id, rsReport);
                }
            }

            // Only non-subreport entries for this key, in dictionary order.
            return pReports.ReportList[key].Values.ToList();
        }

        /// <summary>
        /// Links each remote report to the credential object stored under its CredentialsName.
        /// Reports with no name, or with a name missing from the dictionary, keep whatever
        /// RSServerCredentials they already had.
        /// </summary>
        private void bindServerCredentials(RSReportsVO pReports, List<RSReportVO> reports)
        {
            foreach (RSReportVO rsReport in reports)
            {
                // The ProcessingMode check comes first, so ServerReport is only dereferenced for
                // remote reports.
                if (rsReport.ProcessingMode == RSReportVO.ReportProcessingMode.Remote &&
                    rsReport.ServerReport.CredentialsName != null && pReports.CredentialsDictionary.ContainsKey(rsReport.ServerReport.CredentialsName))
                {
                    // The same credential object is shared by every report that uses this name.
                    rsReport.ServerReport.RSServerCredentials = pReports.CredentialsDictionary[rsReport.ServerReport.CredentialsName];
                }
            }
        }

        /// <summary>
        /// Replaces each %Name% token with its value in local paths, server paths, server URLs and
        /// credential keys of the given reports. It returns early on a null or empty map or null
        /// pReports. Each placeholder is applied to all reports before the next placeholder is
        /// processed.
        /// </summary>
        private void replacePlaceholders(RSReportsVO pReports, Dictionary<string, string> pReplacePlaceholders, List<RSReportVO> reports)
        {
            if (pReplacePlaceholders == null || pReplacePlaceholders.Count == 0 || pReports == null)
            {
                return;
            }

            foreach (var replacePlaceholder in pReplacePlaceholders)
            {
                // Key "Territory" gives the search text "%Territory%".
                string placeholder = string.Format("%{0}%", replacePlaceholder.Key);
                foreach (RSReportVO rsReport in reports)
                {
                    if (rsReport.LocalReport != null)
                    {
                        // The local path is assumed non-null here, unlike the server fields below,
                        // which are checked first.
                        rsReport.LocalReport.ReportPath = rsReport.LocalReport.ReportPath.Replace(placeholder, replacePlaceholder.Value);
                    }
                    if (rsReport.ServerReport != null)
                    {
                        if (rsReport.ServerReport.ReportPath != null)
                        {
                            rsReport.ServerReport.ReportPath = rsReport.ServerReport.ReportPath.Replace(placeholder, replacePlaceholder.Value);
                        }
                        if (rsReport.ServerReport.ReportServerUrl != null)
                        {
                            // The URI is rebuilt from OriginalString, the text exactly as it was
                            // constructed, so a literal %Territory% is found even though it is not
                            // valid escaping.
                            rsReport.ServerReport.ReportServerUrl = new Uri(rsReport.ServerReport.ReportServerUrl.OriginalString.Replace(placeholder, replacePlaceholder.Value));
                        }
                    }
                }
                // Credential keys may contain placeholders too
                foreach (var RSCredentialsEntry in pReports.CredentialsDictionary)
                {
                    // Only the Key property of each stored credential object changes. The
                    // dictionary entry stays under its original name, which is what
                    // bindServerCredentials looks up through CredentialsName.
                    RSCredentialsEntry.Value.Key = RSCredentialsEntry.Value.Key.Replace(placeholder, replacePlaceholder.Value);
                }
            }
        }

        /// <summary>
        /// Roots every local report path that is still relative by prefixing
        /// pReports.ReportsFolder. Paths built by loadReportListsInternal are already rooted
        /// through GetFullPath, so only paths without a root are affected.
        /// </summary>
        private void makeAbsoluteReportPaths(RSReportsVO pReports, List<RSReportVO> reports)
        {
            foreach (RSReportVO rsReport in reports)
            {
                // this is providing compatibility to applications using ReportProcessing object which don't provide
                // fully qualified absolute path
                if (rsReport.ProcessingMode == RSReportVO.ReportProcessingMode.Local && !Path.IsPathRooted(rsReport.LocalReport.ReportPath))
                {
                    // For example, ReportsFolder "D:\Reports" with "Sales.rdl" gives
                    // "D:\Reports\Sales.rdl".
                    rsReport.LocalReport.ReportPath = Path.Combine(pReports.ReportsFolder, rsReport.LocalReport.ReportPath);
                }
            }
        }

        public Dictionary<string, object> ApplicationSpecificParameterValues { get; set; } = new Dictionary<string, object>();

        /// <summary>
        /// Maps a shared data source reference name, as written in an RDL DataSourceReference
        /// element, to a ready connection string. It is used only when a data source has no
        /// embedded connection properties.
        /// </summary>
        public Dictionary<string, string> WellKnownDataSources { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// Text substituted for %Territory% by loadRSReports; the empty default turns substitution
        /// off.
        /// </summary>
        public string Territory { get; set; } = String.Empty;

        /// <summary>
        /// Only local reports are parsed. Remote reports are flagged as loaded without reading
        /// anything, since the server holds their definition.
        /// </summary>
        public void LoadReportDefinition(RSReportVO pReport)
        {
            if (pReport.ProcessingMode == RSReportVO.ReportProcessingMode.Local)
            {
                LoadLocalReportDefinition(pReport.LocalReport);
            }
            
            pReport.IsLoaded = true;
        }

        /// <summary>
        /// The local report's ReportPath must already point at the RDL file, which loadRSReports
        /// ensures for reports it builds.
        /// </summary>
        private void LoadLocalReportDefinition(RSLocalReportVO pLocalReport)
        {
            string RDLFile = pLocalReport.ReportPath;
            loadReportDefinitionInternal(RDLFile, pLocalReport);
        }

        /// <summary>
        /// Returns a connection string for a named data source, or null if the report is null, the
        /// name is unknown, the provider is not "SQL", or a reference has no entry in
        /// WellKnownDataSources. Embedded connection properties take precedence over a reference.
        /// </summary>
        private string GetConnectionStringForDataSource(RSLocalReportVO pLocalReport, string pDataSourceName)
        {
            if (pLocalReport == null)
            {
                return null;
            }
            if (!pLocalReport.DataSources.ContainsKey(pDataSourceName))
            {
                return null;
            }
            RSReportDataSourceVO dsVO = pLocalReport.DataSources[pDataSourceName];
            if (dsVO.ConnectionProperties != null)
            {
                // The comparison is exact and case-sensitive, so any other DataProvider text makes
                // the data source unusable here.
                if (dsVO.ConnectionProperties.DataProvider != "SQL")
                {
                    return null;
                }
                // For ConnectString "Data Source=srv;Initial Catalog=db" with IntegratedSecurity
                // true, the result is "Data Source=srv;Initial Catalog=db;Integrated
                // Security=true".
                return dsVO.ConnectionProperties.ConnectString + (dsVO.ConnectionProperties.IntegratedSecurity ? ";Integrated Security=true" : "");
            }
            else
            {
                // Only reached when no ConnectionProperties element was parsed, which is the case
                // whenever a DataSourceReference exists.
                if (dsVO.DataSourceReference != null && WellKnownDataSources.ContainsKey(dsVO.DataSourceReference))
                {
                    return WellKnownDataSources[dsVO.DataSourceReference];
                }
            }
            return null;
        }

        /// <summary>
        /// Fills ValidValuesResolved for a parameter. Static values from the RDL are copied first;
        /// if a dataset reference exists, its rows replace that list entirely. Nothing changes when
        /// either argument is null, and a parameter with neither source keeps its previous resolved
        /// list.
        /// </summary>
        public void fetchValidValuesForParameter(RSLocalReportVO pLocalReport, RSReportParameterVO pParameter)
        {
            if (pLocalReport == null || pParameter == null)
            {
                return;
            }
            if (pParameter.ValidValues.Count > 0)
            {
                // ToList makes a new list, so later additions to ValidValuesResolved do not change
                // ValidValues. The value objects themselves are shared.
                pParameter.ValidValuesResolved = pParameter.ValidValues.ToList();
            }
            // Run after the static copy, so a dataset-backed list always wins when both are
            // defined.
            if (pParameter.ValidValuesDataSetReference != null)
            {
                // The dataset query runs with the parameter values currently set on the report,
                // which is how dependent parameters get values filtered by their parents.
                System.Data.DataSet ds = fetchDataSet(pLocalReport, pParameter.ValidValuesDataSetReference.DataSetName);
                // Columns are looked up by name in the first table of the result.
                System.Data.DataColumn valueColumn = ds.Tables[0].Columns[pParameter.ValidValuesDataSetReference.ValueField];
                // In case that LabelField is not defined, use value field as display value too.
                System.Data.DataColumn labelColumn = ds.Tables[0].Columns[pParameter.ValidValuesDataSetReference.LabelField ?? pParameter.ValidValuesDataSetReference.ValueField];
                pParameter.ValidValuesResolved = new List<RSReportParameterValidValueVO>();
                foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                {
                    RSReportParameterValidValueVO newItem = new RSReportParameterValidValueVO();
                    newItem.Label = row[labelColumn].ToString();
                    // A database NULL yields a null Value, while its label becomes the empty
                    // string from DBNull.ToString.
                    newItem.Value = row[valueColumn] == DBNull.Value ? null : row[valueColumn].ToString();
                    pParameter.ValidValuesResolved.Add(newItem);
                }
            }
        }

        /// <summary>
        /// Same resolution as fetchValidValuesForParameter, but for DefaultValuesResolved. Static
        /// defaults are copied one by one, then replaced by dataset rows when a default-values
        /// dataset reference exists.
        /// </summary>
        public void fetchDefaultValuesForParameter(RSLocalReportVO pLocalReport, RSReportParameterVO pParameter)
        {
            if (pLocalReport == null || pParameter == null)
            {
                return;
            }
            // With no static defaults and no dataset reference, DefaultValuesResolved keeps its
            // previous content.
            if (pParameter.DefaultValues.Count > 0)
            {
                pParameter.DefaultValuesResolved = new List<RSReportParameterValidValueVO>();
                foreach (var defaultValue in pParameter.DefaultValues)
                {
                    pParameter.DefaultValuesResolved.Add(defaultValue);
                }
            }
            if (pParameter.DefaultValuesDataSetReference != null)
            {
                System.Data.DataSet ds = fetchDataSet(pLocalReport, pParameter.DefaultValuesDataSetReference.DataSetName);
                // In case that LabelField is not defined, use value field as display value too.
                System.Data.DataColumn labelColumn = ds.Tables[0].Columns[pParameter.DefaultValuesDataSetReference.LabelField ?? pParameter.DefaultValuesDataSetReference.ValueField];
                System.Data.DataColumn valueColumn = ds.Tables[0].Columns[pParameter.DefaultValuesDataSetReference.ValueField];
                pParameter.DefaultValuesResolved = new List<RSReportParameterValidValueVO>();
                // Every row becomes a default value, so a multi-row result supplies several
                // defaults.
                foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                {
                    RSReportParameterValidValueVO newItem = new RSReportParameterValidValueVO();
                    newItem.Label = row[labelColumn].ToString();
                    newItem.Value = row[valueColumn] == DBNull.Value ? null : row[valueColumn].ToString();
                    pParameter.DefaultValuesResolved.Add(newItem);
                }
            }
        }

        /// <summary>
        /// Runs one named dataset of a local report synchronously and returns all result tables. It
        /// returns null when the report is null or has no such dataset.
        /// </summary>
        public DataSet fetchDataSet(RSLocalReportVO localReport, string dataSetName)
        {
            SqlCommand sqlCmd = PrepareFetchDataSetCommand(localReport, dataSetName);

            if (sqlCmd == null)
            {
                return null;
            }

            var dataSet = new DataSet();

            // The adapter uses sqlCmd as its SelectCommand.
            var dataAdapter = new SqlDataAdapter(sqlCmd);
            // The command is disposed first and then its connection, even if Open or Fill throws.
            using (sqlCmd.Connection)
            {
                using (sqlCmd)
                {
                    sqlCmd.Connection.Open();
                    // Fill leaves an already opened connection open; the using block closes it.
                    dataAdapter.Fill(dataSet);
                }
            }

            return dataSet;
        }

        /// <summary>
        /// Async version of fetchDataSet with the same null returns and disposal order.
        /// </summary>
        public async Task<DataSet> FetchDataSetAsync(RSLocalReportVO localReport, string dataSetName)
        {
            SqlCommand sqlCmd = PrepareFetchDataSetCommand(localReport, dataSetName);

            if (sqlCmd == null)
            {
                return null;
            }

            var ds = new DataSet();

            var da = new SqlDataAdapter(sqlCmd);
            using (sqlCmd.Connection)
            {
                using (sqlCmd)
                {
                    // ConfigureAwait(false) lets the rest of the method continue on a thread-pool
                    // thread instead of the caller's synchronization context.
                    await sqlCmd.Connection.OpenAsync().ConfigureAwait(false);
                    // SqlDataAdapter.Fill has no async form, so it is moved to the thread pool to
                    // keep the caller from blocking.
                    await Task.Run(() => da.Fill(ds)).ConfigureAwait(false);
                }
            }

            return ds;
        }

        /// <summary>
        /// Builds an unopened SqlCommand for a named dataset: text, type and timeout from the
        /// parsed query, a new connection from the dataset's data source, and parameters bound from
        /// the report parameters. Returns null for a null report or an unknown dataset name.
        /// </summary>
        private SqlCommand PrepareFetchDataSetCommand(RSLocalReportVO localReport, string dataSetName)
        {
            if (localReport == null || !localReport.DataSets.ContainsKey(dataSetName))
            {
                return null;
            }

            RSDataSetQueryVO query = localReport.DataSets[dataSetName].Query;

            // The connection string can be null when the data source cannot be resolved; that only
            // surfaces when the connection is opened.
            SqlConnection sqlConn = new SqlConnection(GetConnectionStringForDataSource(localReport, query.DataSourceName));

            SqlCommand sqlCmd = new SqlCommand
            {
                CommandText = query.CommandText,
                CommandType = query.CommandType,
                CommandTimeout = query.TimeoutSec,
                Connection = sqlConn
            };

            // This step may also rewrite CommandText for multi-value parameters, so it must run
            // after CommandText is assigned.
            AddSQLPararametersToCommand(localReport, query, sqlCmd);

            return sqlCmd;
        }

        /// <summary>
        /// Turns a multi-value list into the text of a T-SQL list of Unicode literals, quoting each
        /// value. For example, ["A", "O'Neil"] gives N'A',N'O''Neil'.
        /// </summary>
        private static string buildMultiValueSQLValue(List<Object> pValues)
        {
            // An empty list, or a list holding one null, becomes the literal NULL, so "IN (@p)"
            // reads "IN (NULL)" and matches no rows.
            if (pValues.Count == 0 || (pValues.Count == 1 && pValues[0] == null))
            {
                return "NULL";
            }

            System.Text.StringBuilder bld = new System.Text.StringBuilder();
            foreach (var v in pValues)
            {
                if (bld.Length > 0)
                {
                    bld.Append(",");
                }
                if (v != null)
                {
                    // Embedded single quotes are doubled so each value stays one string literal.
                    bld.AppendFormat("N'{0}'", v.ToString().Replace("'", "''"));
                }
            }
            return bld.ToString();
        }

        /// <summary>
        /// Adds one SqlParameter per query parameter, choosing the value from the report parameter
        /// that the query parameter's expression names. Multi-value parameters are inlined into
        /// CommandText instead. A query with no parameters leaves the command untouched.
        /// </summary>
        private void AddSQLPararametersToCommand(RSLocalReportVO pLocalReport, RSDataSetQueryVO query, SqlCommand sqlCmd)
        {
            if (query.QueryParameters.Count == 0)
            {
                return;
            }

            foreach (var queryParameter in query.QueryParameters)
            {
                string reportParameterName = "";
                // An expression such as "=Parameters!Region.Value" yields "Region". The class
                // [\.|!] accepts '.', '|' or '!' before Value.
                Regex qpValueRegex = new Regex(@"=Parameters!(?<parname>\w+)[\.|!]Value");
                var match = qpValueRegex.Match(queryParameter.ValueDefinition);
                if (match.Success)
                {
                    reportParameterName = match.Result("${parname}");
                }
                // If the expression did not match, the lookup uses the empty name.
                RSReportParameterVO rsParameter = pLocalReport.ReportParameters[reportParameterName];
                Object paramValue = null;
                // The branches are tried in order. An explicit null comes first, then the current
                // single value, then an RDL default for a parameter with an empty prompt, then a
                // resolved default, then inlined multi-values, then DBNull for a nullable
                // parameter. If none applies, the value stays null.
                if (rsParameter.Nullable && rsParameter.IsNull)
                {
                    paramValue = DBNull.Value;
                }
                else if (rsParameter.Values?.Count > 0 && rsParameter.Values[0] != null && !rsParameter.MultiValue)
                {
                    paramValue = convertRSReportParameterValue0ToObject(rsParameter);
                }
                else if (rsParameter.DefaultValues?.Count > 0 && rsParameter.DefaultValues[0] != null && rsParameter.Prompt.Equals(String.Empty) && !rsParameter.MultiValue)
                {
                    paramValue = convertRSReportParameterDefaultValue0ToObject(rsParameter);
                }
                else if (rsParameter.DefaultValuesResolved?.Count > 0 && rsParameter.DefaultValuesResolved[0] != null && !rsParameter.MultiValue)
                {
                    paramValue = convertRSReportParameterDefaultValuesResolved0ToObject(rsParameter);
                }
                else if (rsParameter.MultiValue)
                {
                    paramValue = DBNull.Value;
                    var sqlArrayStr = buildMultiValueSQLValue(rsParameter.Values);
                    // Plain text replacement of "@" plus the report parameter's name, not the
                    // query parameter's name.
                    sqlCmd.CommandText = sqlCmd.CommandText.Replace("@" + rsParameter.Name, sqlArrayStr);
                }
                else if (rsParameter.Nullable && !rsParameter.IsNull)
                {
                    paramValue = DBNull.Value;
                }
                // The parameter carries the query parameter's name from the RDL, whatever value
                // branch was taken.
                sqlCmd.Parameters.Add(new SqlParameter(queryParameter.Name, paramValue));
            }
        }

        /// <summary>
        /// Parses an RDL file into the local report: data sources, parameters, datasets, and then
        /// the dependency map. The dependency map needs both the parameters and the datasets, so it
        /// must come last.
        /// </summary>
        private void loadReportDefinitionInternal(string RDLFile, RSLocalReportVO pLocalReport)
        {
            XmlDocument doc = new XmlDocument();
            // Load throws if the file is missing or is not well-formed XML; nothing on
            // pLocalReport has changed at that point.
            doc.Load(RDLFile);
            // Built over this document's NameTable and stored in the field read by the three
            // loader methods called next.
            _nsmgr = new XmlNamespaceManager(doc.NameTable);
            // We must register all possible namespaces in order to query from all reports.
            // We can't use default namespaces, since they contain different uri's for differnt major version.
            this._nsmgr.AddNamespace(default_rdl_namespace_prefix_alias, default_rdl_namespace_uri);
            this._nsmgr.AddNamespace(default_rdl_namespace_prefix_alias_2008, default_rdl_namespace_uri_2008);
            this._nsmgr.AddNamespace(default_rdl_namespace_prefix_alias_2010, default_rdl_namespace_uri_2010);
            // Data sources
            pLocalReport.DataSources = loadDataSources(doc);
            // Parameters
            pLocalReport.ReportParameters = loadReportParameters(doc);
            // DataSets
            pLocalReport.DataSets = loadDataSets(doc);
            // Create a map reporter parameter -> list of reported parameter which are depend on it. This is used to reload dependent parameters when required.
            pLocalReport.DependentParameters = loadReportDependencies(pLocalReport);
        }

        /// <summary>
        /// Builds a map from a parameter name to the parameters whose valid-value or default-value
        /// dataset query uses it, so changing the first can trigger reloading the others. For
        /// example, if City takes its valid values from a dataset whose query parameter is
        /// "=Parameters!Country.Value", the result holds Country -&gt; [City].
        /// </summary>
        private Dictionary<string, List<RSReportParameterVO>> loadReportDependencies(RSLocalReportVO pLocalReport)
        {
            Dictionary<string, List<RSReportParameterVO>> dependencies = new Dictionary<string, List<RSReportParameterVO>>();
            foreach (var rsParameterEntry in pLocalReport.ReportParameters)
            {
                RSReportParameterVO rsParameter = rsParameterEntry.Value;

                if (rsParameter.ValidValuesDataSetReference != null)
                {
                    // The dataset is looked up by the name given in the parameter's reference.
                    RSDataSetVO rsDataSet = pLocalReport.DataSets[rsParameter.ValidValuesDataSetReference.DataSetName];
                    if (rsDataSet == null)
                    {
                        break;
                    }

                    // Find dependencies
                    foreach (RSDataSetQueryParameterVO queryParameter in rsDataSet.Query.QueryParameters)
                    {
                        // search for all report paramater dependencies
                        var matches = Regex.Matches(queryParameter.ValueDefinition, @"Parameters!(?<parameter_name>\w+).Value");
                        // The pattern has no leading '=' and its '.' matches any character, so
                        // every Parameters!X.Value inside a longer expression is found.
                        foreach (Match match in matches)
                        {
                            if (match.Success)
                            {
                                // The referenced name must exist in ReportParameters; the map key
                                // is that parameter's own Name.
                                RSReportParameterVO rsReportParameter = pLocalReport.ReportParameters[match.Groups["parameter_name"].Value];
                                // Add dependency
                                List<RSReportParameterVO> rsReportParameterList = new List<RSReportParameterVO>();
                                // A parameter already listed for this name is not added a second
                                // time.
                                if (dependencies.TryGetValue(rsReportParameter.Name, out rsReportParameterList))
                                {
                                    bool dependencyExists = false;
                                    // Dependency could be already added when iterating original parameters. Check if it exists.
                                    foreach (var dependency in rsReportParameterList)
                                    {
                                        if (dependency.Name == rsParameter.Name)
                                        {
                                            dependencyExists = true;
                                            break;
                                        }
                                    }
                                    if (!dependencyExists)
                                    {
                                        rsReportParameterList.Add(rsParameter);
                                    }
                                }
                                else
                                {
                                    rsReportParameterList = new List<RSReportParameterVO>();
                                    rsReportParameterList.Add(rsParameter);
                                    dependencies[rsReportParameter.Name] = rsReportParameterList;
                                }
                            }
                        }
                    }
                }

                // Same search for the default-values dataset, but here the dependent parameter is
                // appended without the duplicate check.
                if (rsParameter.DefaultValuesDataSetReference != null)
                {
                    RSDataSetVO rsDataSet = pLocalReport.DataSets[rsParameter.DefaultValuesDataSetReference.DataSetName];
                    if (rsDataSet == null)
                    {
                        break;
                    }

                    // Find dependencies
                    foreach (RSDataSetQueryParameterVO queryParameter in rsDataSet.Query.QueryParameters)
                    {
                        // search for all report paramater dependencies
                        var matches = Regex.Matches(queryParameter.ValueDefinition, @"Parameters!(?<parameter_name>\w+).Value");
                        foreach (Match match in matches)
                        {
                            if (match.Success)
                            {
                                RSReportParameterVO rsReportParameter = pLocalReport.ReportParameters[match.Groups["parameter_name"].Value];
                                // Add dependency
                                List<RSReportParameterVO> rsReportParameterList = new List<RSReportParameterVO>();
                                if (dependencies.TryGetValue(rsReportParameter.Name, out rsReportParameterList))
                                {
                                    rsReportParameterList.Add(rsParameter);
                                }
                                else
                                {
                                    rsReportParameterList = new List<RSReportParameterVO>();
                                    rsReportParameterList.Add(rsParameter);
                                    dependencies[rsReportParameter.Name] = rsReportParameterList;
                                }
                            }
                        }
                    }
                }
            }

            return dependencies;
        }

        /// <summary>
        /// Reads every DataSet under DataSets into a dictionary keyed by its Name attribute, with
        /// query text, optional timeout and command type, data source name and query parameters.
        /// </summary>
        private Dictionary<string, RSDataSetVO> loadDataSets(XmlDocument doc)
        {
            Dictionary<string, RSDataSetVO> dataSets = new Dictionary<string, RSDataSetVO>();
            string namespace_alias = default_rdl_namespace_prefix_alias;
            // The version is picked by text search of the whole document. The 2008 URI is checked
            // before the 2010 one, and the 2005 prefix is the fallback.
            if (doc.InnerXml.Contains(default_rdl_namespace_uri_2008))
            {
                namespace_alias = default_rdl_namespace_prefix_alias_2008;
            }
            else if (doc.InnerXml.Contains(default_rdl_namespace_uri_2010))
            {
                namespace_alias = default_rdl_namespace_prefix_alias_2010;
            }

            // Iterate all datasets
            string xPathDatasets = string.Format("{0}/{1}", 
                this.createQualifiedElementName("DataSets", namespace_alias),
                this.createQualifiedElementName("DataSet", namespace_alias));
            // The path is relative to the root element, so for a 2010 report it reads
            // "myrs_2010:DataSets/myrs_2010:DataSet".
            foreach (XmlNode dataSetNode in doc.DocumentElement.SelectNodes(xPathDatasets, this._nsmgr))
            {
                RSDataSetVO rsDataSet = new RSDataSetVO();
                rsDataSet.Name = dataSetNode.Attributes["Name"].Value;
                rsDataSet.Query = new RSDataSetQueryVO();
                // Query, CommandText and DataSourceName are expected to exist; a missing one
                // leaves a null node whose InnerText access throws.
                XmlNode dataSetItemNode, currentNode = dataSetNode.SelectSingleNode(createQualifiedElementName("Query", namespace_alias), _nsmgr);
                dataSetItemNode = currentNode.SelectSingleNode(createQualifiedElementName("CommandText", namespace_alias), _nsmgr);
                rsDataSet.Query.CommandText = dataSetItemNode.InnerText;

                dataSetItemNode = currentNode.SelectSingleNode(createQualifiedElementName("Timeout", namespace_alias), _nsmgr);
                if (dataSetItemNode != null)
                {
                    // Timeout is parsed as whole seconds; without the element the RSDataSetQueryVO
                    // default remains.
                    rsDataSet.Query.TimeoutSec = int.Parse(dataSetItemNode.InnerText);
                }
                dataSetItemNode = currentNode.SelectSingleNode(createQualifiedElementName("CommandType", namespace_alias), _nsmgr);
                if (dataSetItemNode != null)
                {
                    // Enum.Parse expects a CommandType member name such as "StoredProcedure" or
                    // "Text", case-sensitive.
                    rsDataSet.Query.CommandType = (System.Data.CommandType)Enum.Parse(typeof(System.Data.CommandType), dataSetItemNode.InnerText);
                }

                dataSetItemNode = currentNode.SelectSingleNode(createQualifiedElementName("DataSourceName", namespace_alias), _nsmgr);
                rsDataSet.Query.DataSourceName = dataSetItemNode.InnerText;

                // Query parameters
                string xPathQueryParameters = string.Format("{0}/{1}", createQualifiedElementName("QueryParameters", namespace_alias),    
                    createQualifiedElementName("QueryParameter", namespace_alias));
                // Each QueryParameter keeps its Name attribute and the raw Value expression, which
                // AddSQLPararametersToCommand and loadReportDependencies parse later.
                XmlNodeList queryParameterNodes = currentNode.SelectNodes(xPathQueryParameters, _nsmgr);
                foreach (XmlNode queryParameterNode in queryParameterNodes)
                {
                    RSDataSetQueryParameterVO rsQueryParameter = new RSDataSetQueryParameterVO();
                    rsQueryParameter.Name = queryParameterNode.Attributes["Name"].Value;
                    XmlNode parameterDataNode = queryParameterNode.SelectSingleNode(createQualifiedElementName("Value", namespace_alias), _nsmgr);
                    rsQueryParameter.ValueDefinition = parameterDataNode.InnerText;
                    rsDataSet.Query.QueryParameters.Add(rsQueryParameter);
                }

                // Dictionary.Add throws on a duplicate dataset name.
                dataSets.Add(rsDataSet.Name, rsDataSet);
            }
            return dataSets;
        }

        /// <summary>
        /// Reads every ReportParameter into a dictionary keyed by name. It covers the data type,
        /// optional flags, valid values (dataset reference and/or static list) and default values
        /// (dataset reference and/or static list).
        /// </summary>
        private Dictionary<string, RSReportParameterVO> loadReportParameters(XmlDocument doc)
        {
            Dictionary<string, RSReportParameterVO> reportParameters = new Dictionary<string, RSReportParameterVO>();
            // Iterate all parameters
            string namespace_alias = default_rdl_namespace_prefix_alias;
            if (doc.InnerXml.Contains(default_rdl_namespace_uri_2008))
            {
                namespace_alias = default_rdl_namespace_prefix_alias_2008;
            }
            else if (doc.InnerXml.Contains(default_rdl_namespace_uri_2010))
            {
                namespace_alias = default_rdl_namespace_prefix_alias_2010;
            }
            string xPathReportParameters = string.Format("{0}/{1}", 
                createQualifiedElementName("ReportParameters", namespace_alias),
                createQualifiedElementName("ReportParameter", namespace_alias));
            foreach (XmlNode parameterNode in doc.DocumentElement.SelectNodes(xPathReportParameters, this._nsmgr))
            {
                RSReportParameterVO rsParameter = new RSReportParameterVO();
                rsParameter.Name = parameterNode.Attributes["Name"].Value;
                XmlNode parameterDataNode = parameterNode.SelectSingleNode(createQualifiedElementName("DataType", namespace_alias), _nsmgr);
                // DataType is required, and its text must name a ParameterDataType member exactly.
                rsParameter.DataType = (RSReportParameterVO.ParameterDataType)Enum.Parse(typeof(RSReportParameterVO.ParameterDataType), parameterDataNode.InnerText);

                parameterDataNode = parameterNode.SelectSingleNode(createQualifiedElementName("Prompt", namespace_alias), _nsmgr);
                if (parameterDataNode != null)
                {
                    rsParameter.Prompt = parameterDataNode.InnerText;
                }

                parameterDataNode = parameterNode.SelectSingleNode(createQualifiedElementName("AllowBlank", namespace_alias), _nsmgr);
                if (parameterDataNode != null)
                {
                    // Optional flags use bool.Parse, which accepts "true" or "false" in any case;
                    // without the element the property keeps its default.
                    rsParameter.AllowBlank = bool.Parse(parameterDataNode.InnerText);
                }

                parameterDataNode = parameterNode.SelectSingleNode(createQualifiedElementName("Nullable", namespace_alias), _nsmgr);
                if (parameterDataNode != null)
                {
                    rsParameter.Nullable = bool.Parse(parameterDataNode.InnerText);
                }

                parameterDataNode = parameterNode.SelectSingleNode(createQualifiedElementName("MultiValue", namespace_alias), _nsmgr);
                if (parameterDataNode != null)
                {
                    rsParameter.MultiValue = bool.Parse(parameterDataNode.InnerText);
                }

                parameterDataNode = parameterNode.SelectSingleNode(createQualifiedElementName("Hidden", namespace_alias), _nsmgr);
                if (parameterDataNode != null)
                {
                    rsParameter.Hidden = bool.Parse(parameterDataNode.InnerText);
                }

                // A dataset reference under ValidValues needs DataSetName and ValueField;
                // LabelField is optional and fetchValidValuesForParameter falls back to
                // ValueField.
                parameterDataNode = parameterNode.SelectSingleNode(string.Format("{0}/{1}", createQualifiedElementName("ValidValues", namespace_alias), createQualifiedElementName("DataSetReference", namespace_alias)), _nsmgr);
                if (parameterDataNode != null)
                {
                    rsParameter.ValidValuesDataSetReference = new RSReportDataSetReferenceVO();
                    XmlNode referenceNode = parameterDataNode.SelectSingleNode(createQualifiedElementName("DataSetName", namespace_alias), _nsmgr);
                    rsParameter.ValidValuesDataSetReference.DataSetName = referenceNode.InnerText;
                    referenceNode = parameterDataNode.SelectSingleNode(createQualifiedElementName("ValueField", namespace_alias), _nsmgr);
                    rsParameter.ValidValuesDataSetReference.ValueField = referenceNode.InnerText;
                    referenceNode = parameterDataNode.SelectSingleNode(createQualifiedElementName("LabelField", namespace_alias), _nsmgr);
                    if (referenceNode != null)
                    {
                        rsParameter.ValidValuesDataSetReference.LabelField = referenceNode.InnerText;
                    }
                }
                else
                {
                    rsParameter.ValidValuesDataSetReference = null;
                }
                // Static valid values are read independently of the dataset reference, so a
                // parameter can carry both.
                XmlNodeList validValueNodeList = parameterNode.SelectNodes(string.Format("{0}/{1}/{2}", createQualifiedElementName("ValidValues", namespace_alias),
                    createQualifiedElementName("ParameterValues", namespace_alias),
                    createQualifiedElementName("ParameterValue", namespace_alias)), _nsmgr);

                rsParameter.ValidValues = new List<RSReportParameterValidValueVO>();
                foreach (XmlNode validValueNode in validValueNodeList)
                {
                    RSReportParameterValidValueVO validValue = new RSReportParameterValidValueVO();
                    XmlNode valueNode = validValueNode.SelectSingleNode(createQualifiedElementName("Value", namespace_alias), _nsmgr);
                    validValue.Value = valueNode.InnerText;

                    valueNode = validValueNode.SelectSingleNode(createQualifiedElementName("Label", namespace_alias), _nsmgr);
                    if (valueNode != null)
                    {
                        validValue.Label = valueNode.InnerText;
                    }
                    else
                    {
                        // A valid value without a Label element shows its value as the label.
                        validValue.Label = validValue.Value;
                    }
                    rsParameter.ValidValues.Add(validValue);
                }

                // Default values
                parameterDataNode = parameterNode.SelectSingleNode(string.Format("{0}/{1}", createQualifiedElementName("DefaultValue", namespace_alias), createQualifiedElementName("DataSetReference", namespace_alias)), _nsmgr);
                // Default values follow the same layout as valid values: an optional dataset
                // reference plus an optional static list.
                if (parameterDataNode != null)
                {
                    rsParameter.DefaultValuesDataSetReference = new RSReportDataSetReferenceVO();
                    XmlNode referenceNode = parameterDataNode.SelectSingleNode(createQualifiedElementName("DataSetName", namespace_alias), _nsmgr);
                    rsParameter.DefaultValuesDataSetReference.DataSetName = referenceNode.InnerText;
                    referenceNode = parameterDataNode.SelectSingleNode(createQualifiedElementName("ValueField", namespace_alias), _nsmgr);
                    rsParameter.DefaultValuesDataSetReference.ValueField = referenceNode.InnerText;
                    referenceNode = parameterDataNode.SelectSingleNode(createQualifiedElementName("LabelField", namespace_alias), _nsmgr);
                    if (referenceNode != null)
                    {
                        rsParameter.DefaultValuesDataSetReference.LabelField = referenceNode.InnerText;
                    }
                }
                else
                {
                    rsParameter.DefaultValuesDataSetReference = null;
                }
                // Static defaults sit at DefaultValue/Values/Value and carry only text.
                string defaultValueNodePath = string.Format("{0}/{1}/{2}", createQualifiedElementName("DefaultValue", namespace_alias),
                    createQualifiedElementName("Values", namespace_alias),
                    createQualifiedElementName("Value", namespace_alias));
                XmlNodeList defaultValueNodeList = parameterNode.SelectNodes(defaultValueNodePath, this._nsmgr);
                rsParameter.DefaultValues = new List<RSReportParameterValidValueVO>();
                foreach (XmlNode defaultValueNode in defaultValueNodeList)
                {
                    RSReportParameterValidValueVO defaultValue = new RSReportParameterValidValueVO();
                    defaultValue.Value = defaultValueNode.InnerText;
                    // Static defaults have no label.
                    defaultValue.Label = null;
                    rsParameter.DefaultValues.Add(defaultValue);
                }

                // Dictionary.Add throws on a duplicate parameter name.
                reportParameters.Add(rsParameter.Name, rsParameter);
            }
            return reportParameters;
        }

        /// <summary>
        /// Reads every DataSource into a dictionary keyed by name. A DataSourceReference element
        /// takes precedence, and only without one are embedded ConnectionProperties read. A data
        /// source with neither keeps both properties null, which GetConnectionStringForDataSource
        /// answers with null.
        /// </summary>
        private Dictionary<string, RSReportDataSourceVO> loadDataSources(XmlDocument doc)
        {
            Dictionary<string, RSReportDataSourceVO> dataSources = new Dictionary<string, RSReportDataSourceVO>();
            // Iterate all datasources
            string namespace_alias = default_rdl_namespace_prefix_alias;
            if (doc.InnerXml.Contains(default_rdl_namespace_uri_2008))
            {
                namespace_alias = default_rdl_namespace_prefix_alias_2008;
            }
            else if (doc.InnerXml.Contains(default_rdl_namespace_uri_2010))
            {
                namespace_alias = default_rdl_namespace_prefix_alias_2010;
            }
            string xPathDatasources = string.Format("{0}/{1}", 
                this.createQualifiedElementName("DataSources", namespace_alias),
                this.createQualifiedElementName("DataSource", namespace_alias));
            foreach (XmlNode datasourceNode in doc.DocumentElement.SelectNodes(xPathDatasources, this._nsmgr))
            {
                RSReportDataSourceVO rsDataSource = new RSReportDataSourceVO();
                rsDataSource.Name = datasourceNode.Attributes["Name"].Value;
                XmlNode dataSourcesNode = datasourceNode.SelectSingleNode(createQualifiedElementName("DataSourceReference", namespace_alias), _nsmgr);
                if (dataSourcesNode != null)
                {
                    rsDataSource.DataSourceReference = dataSourcesNode.InnerText;
                }
                else
                {
                    XmlNode connectionPropertiesNode = datasourceNode.SelectSingleNode(createQualifiedElementName("ConnectionProperties", namespace_alias), _nsmgr);
                    if (connectionPropertiesNode != null)
                    {
                        rsDataSource.ConnectionProperties = new RSDataSourceConnectionPropertiesVO();
                        XmlNode dataProviderNode = connectionPropertiesNode.SelectSingleNode(createQualifiedElementName("DataProvider", namespace_alias), _nsmgr);
                        // DataProvider and ConnectString are required once ConnectionProperties
                        // exists.
                        rsDataSource.ConnectionProperties.DataProvider = dataProviderNode.InnerText;
                        XmlNode connectStringNode = connectionPropertiesNode.SelectSingleNode(createQualifiedElementName("ConnectString", namespace_alias), _nsmgr);
                        rsDataSource.ConnectionProperties.ConnectString = connectStringNode.InnerText;
                        XmlNode integratedSecurityNode = connectionPropertiesNode.SelectSingleNode(createQualifiedElementName("IntegratedSecurity", namespace_alias), _nsmgr);
                        if (integratedSecurityNode != null)
                        {
                            // IntegratedSecurity is optional and parsed as a boolean.
                            rsDataSource.ConnectionProperties.IntegratedSecurity = Boolean.Parse(integratedSecurityNode.InnerText);
                        }
                    }
                }
                dataSources.Add(rsDataSource.Name, rsDataSource);
            }
            return dataSources;
        }

        /// <summary>
        /// Maps a report parameter data type to the .NET type used for its values; any other member
        /// maps to object.
        /// </summary>
        public Type convertRSReportParameterDataTypeToType(RSReportParameterVO.ParameterDataType rsParameterType)
        {

            var paramType = typeof(object);

            switch (rsParameterType)
            {
                case (RSReportParameterVO.ParameterDataType.String):
                    paramType = typeof(string);
                    break;
                case (RSReportParameterVO.ParameterDataType.DateTime):
                    paramType = typeof(DateTime);
                    break;
                case (RSReportParameterVO.ParameterDataType.Boolean):
                    paramType = typeof(bool);
                    break;
                case (RSReportParameterVO.ParameterDataType.Float):
                    paramType = typeof(double);
                    break;
                case (RSReportParameterVO.ParameterDataType.Integer):
                    paramType = typeof(int);
                    break;
                default:
                    break;
            }
            return paramType;
        }

        /// <summary>
        /// Converts the first current value of a parameter to the CLR type matching its DataType.
        /// It returns null for a null parameter, empty values, or an unlisted type. Strings pass
        /// through as stored; other types are parsed from ToString with the current thread culture.
        /// </summary>
        private object convertRSReportParameterValue0ToObject(RSReportParameterVO rsParameter)
        {

            if (rsParameter?.Values == null || rsParameter.Values.Count == 0)
            {
                return null;
            }

            object value = null;

            switch (rsParameter.DataType)
            {
                case (RSReportParameterVO.ParameterDataType.String):
                    value = rsParameter.Values[0];
                    break;
                case (RSReportParameterVO.ParameterDataType.DateTime):
                    // The parse depends on the current thread culture, not on the CultureInfo
                    // property of this class.
                    value = DateTime.Parse(rsParameter.Values[0].ToString());
                    break;
                case (RSReportParameterVO.ParameterDataType.Boolean):
                    value = bool.Parse(rsParameter.Values[0].ToString());
                    break;
                case (RSReportParameterVO.ParameterDataType.Float):
                    value = double.Parse(rsParameter.Values[0].ToString());
                    break;
                case (RSReportParameterVO.ParameterDataType.Integer):
                    // For example, a stored "42" becomes the int 42; a non-numeric text throws
                    // FormatException.
                    value = int.Parse(rsParameter.Values[0].ToString());
                    break;
                default:
                    break;
            }
            return value;
        }

        /// <summary>
        /// Like convertRSReportParameterValue0ToObject, but reads the first static RDL default.
        /// </summary>
        private object convertRSReportParameterDefaultValue0ToObject(RSReportParameterVO rsParameter)
        {

            if (rsParameter?.DefaultValues == null || rsParameter.DefaultValues.Count == 0)
            {
                return null;
            }

            object value = null;

            switch (rsParameter.DataType)
            {
                case (RSReportParameterVO.ParameterDataType.String):
                    // Only the String case reads the default's Value; the other cases parse the
                    // default object's ToString result.
                    value = rsParameter.DefaultValues[0].Value;
                    break;
                case (RSReportParameterVO.ParameterDataType.DateTime):
                    value = DateTime.Parse(rsParameter.DefaultValues[0].ToString());
                    break;
                case (RSReportParameterVO.ParameterDataType.Boolean):
                    value = bool.Parse(rsParameter.DefaultValues[0].ToString());
                    break;
                case (RSReportParameterVO.ParameterDataType.Float):
                    value = double.Parse(rsParameter.DefaultValues[0].ToString());
                    break;
                case (RSReportParameterVO.ParameterDataType.Integer):
                    value = int.Parse(rsParameter.DefaultValues[0].ToString());
                    break;
                default:
                    value = null;
                    break;
            }
            return value;
        }

        /// <summary>
        /// Like the two converters above, but reads the first resolved default and parses its Value
        /// text in every case. A null Value reaching a parse throws.
        /// </summary>
        private object convertRSReportParameterDefaultValuesResolved0ToObject(RSReportParameterVO rsParameter)
        {

            if (rsParameter?.DefaultValuesResolved == null || rsParameter.DefaultValuesResolved.Count == 0)
            {
                return null;
            }

            object value = null;

            switch (rsParameter.DataType)
            {
                case (RSReportParameterVO.ParameterDataType.String):
                    value = rsParameter.DefaultValuesResolved[0].Value;
                    break;
                case (RSReportParameterVO.ParameterDataType.DateTime):
                    value = DateTime.Parse(rsParameter.DefaultValuesResolved[0].Value);
                    break;
                case (RSReportParameterVO.ParameterDataType.Boolean):
                    value = bool.Parse(rsParameter.DefaultValuesResolved[0].Value);
                    break;
                case (RSReportParameterVO.ParameterDataType.Float):
                    value = double.Parse(rsParameter.DefaultValuesResolved[0].Value);
                    break;
                case (RSReportParameterVO.ParameterDataType.Integer):
                    value = int.Parse(rsParameter.DefaultValuesResolved[0].Value);
                    break;
                default:
                    value = null;
                    break;
            }
            return value;
        }

        /// <summary>
        /// Create qualified element name
        /// </summary>
        /// <param name="element">element name</param>
        /// <param name="namespacePrefix">namespace</param>
        /// <returns>qualified name</returns>
        private string createQualifiedElementName(string element, string namespacePrefix)
        {
            // For example, ("Query", "myrs_2008") gives "myrs_2008:Query".
            return String.Format("{0}:{1}", namespacePrefix, element);
        }
    }
}
