/*
 * Sends print and binary-file-info requests to the server through the proxy from GetProxy, and
 * does nothing when no proxy is available.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Welvolor.Dalnetix.Common;
using Newtonsoft.Json;
using WebClient.Mobile.Queries.Tools;

namespace welvolor.dalnetix.Client.Win.App.Tools
{
    public class ToolsProxy : BaseServerProxy
    {

        public async Task Print(PrintQuery query, string filename)
        {
            MobileProxy proxy = GetProxy();
            if (proxy == null)
            {
                return;
            }

            // Records the payload type as "FullName, AssemblyName" unless the caller already set
            // DataType; Data must be non-null here.
            query.DataType = query.DataType ?? query.Data.GetType().FullName + ", " + query.Data.GetType().Assembly.GetName().Name;

            query.JsonData = JsonConvert.SerializeObject(query.Data);
            // Data is cleared once serialised, so the payload goes out as JsonData.
            query.Data = null;

            await proxy.DownloadData("Tools/Print", query, filename);
        }

        public async Task<List<BinaryFileInfoResult>> BinaryFileInfo(List<System.Guid> ids)
        {
            MobileProxy proxy = GetProxy();
            // Returns null, not an empty list, when there is no proxy or no ids; ids itself must
            // not be null.
            if (proxy == null || ids.Count == 0)
            {
                return null;
            }

            var query = new BinaryFileInfoQuery()
            {
                Ids = ids
            };
            return await proxy.CallRestServiceAsync<List<BinaryFileInfoResult>>("Tools/BinaryFileInfo", query);
        }

    }

}
