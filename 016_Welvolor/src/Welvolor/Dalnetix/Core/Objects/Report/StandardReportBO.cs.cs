/*
 * Business object for a standard report that loads, lists, saves and deletes through the
 * StandardReportDO singleton. After a successful load, and for each item of two of the lists,
 * linkReferencedObjects loads the RSSetting and swaps in the shared Type instance. That setting's
 * encoded credentials let GetAuthenticatedUrl fetch a session id from the report server.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using welvolor.dalnetix.Data.Sql.Report;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values.Report;
using welvolor.Common.Utils;
using welvolor.dalnetix.Common.Utils.Cryptography;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using System.Net.Http;

namespace welvolor.dalnetix.Core.Objects.Report;

public class StandardReportBO : IBusinessObject, ICompressedContent
{
    public StandardReportVO Values { get; set; } = new();

    public StandardReportBO()
    {
    }

    public StandardReportBO(StandardReportVO pVO)
    {
        Values = pVO ?? new StandardReportVO();
    }

    public IValueObject ValuesVO => Values;

    /// <summary>
    /// Checks, if Object is a New Object and initializes it with data found in the Database.
    /// </summary>
    public bool ensureLoaded()
    {
        // A new object is never loaded and reports false; an already loaded one reports true
        // without a second query.
        return Values.IsNew ? false : Values.IsLoaded ? true : find();
    }

    public bool find(Guid pId)
    {
        // Discards the current values and starts from a fresh VO that carries only the id.
        Values = new StandardReportVO(pId);
        return find();
    }

    public bool find()
    {
        if (StandardReportDO.Instance.find(Values))
        {
            linkReferencedObjects();
            return true;
        }

        return false;
    }

    public void linkReferencedObjects()
    {
        // Only a setting that is not new is loaded; a null or new setting is left untouched, and
        // the result of ensureLoaded is ignored.
        if (Values.RSSetting?.IsNew == false)
        {
            new RSSettingBO(Values.RSSetting).ensureLoaded();
        }

        if (Values.Type != null)
        {
            Values.Type = DramerexTypeSL<ReportTypeVO>.Instance.GetItemById(Values.Type.Id);
        }
    }

    public static List<StandardReportVO> list(ReportGroupVO pReportGroup)
    {
        var list = StandardReportDO.Instance.list(pReportGroup);

        foreach (var vo in list)
        {
            new StandardReportBO(vo).linkReferencedObjects();
        }

        return list;
    }

    /// <summary>
    /// Unlike the other two list overloads, these items are returned without linking their setting
    /// and type.
    /// </summary>
    public static List<StandardReportVO> list(ReportListVO reportList, ReportTypeVO reportType)
    {
        return StandardReportDO.Instance.list(reportList, reportType);
    }

    public static List<StandardReportVO> list()
    {
        var list = StandardReportDO.Instance.list();

        foreach (var vo in list)
        {
            new StandardReportBO(vo).linkReferencedObjects();
        }

        return list;
    }

    public static StandardReportVO findByKey(string pReportKey, string pReportListSiteKey)
    {
        return StandardReportDO.Instance.findByKey(pReportKey, pReportListSiteKey);
    }

    public static StandardReportVO findByReportUrl(string pReportUrl, string pReportListSiteKey)
    {
        return StandardReportDO.Instance.findByReportUrl(pReportUrl, pReportListSiteKey);
    }

    public bool save(UserVO pChangeUser)
    {
        return StandardReportDO.Instance.save(Values, pChangeUser);
    }

    public bool delete(UserVO pChangeUser)
    {
        return StandardReportDO.Instance.delete(Values, pChangeUser);
    }

    public int GetCrc()
    {
        return StandardReportDO.Instance.GetCRC(Values);
    }

    public string GetKey()
    {
        return Values.Key;
    }

    public byte[] GetCompressedData()
    {
        return Values.ZipData;
    }

    public async Task<string> GetAuthenticatedUrl(Guid currentUserId, CancellationToken ct)
    {
        var reportUrl = Values.BuildReportUrl().Replace("{0}", currentUserId.ToString());
        reportUrl = reportUrl.Replace("bi3b", "bi3c");

        // The token comes from the decoded user and password of the report's RSSetting, which must
        // therefore be set.
        var authToken = Cipher.Btoa(
            Cipher.DecodeText(Values.RSSetting.UserEncoded),
            Cipher.DecodeText(Values.RSSetting.PwdEncoded));

        var sessionId = await Login(new Uri(reportUrl), authToken, ct).ConfigureAwait(false);
        // Example: report?u={0} becomes report?u=<user id>&session-id=<id>, since a '?' is already
        // present; without one, '?' is used.
        reportUrl += (reportUrl.Contains('?') ? '&' : '?') + $"session-id={sessionId}";
        return reportUrl;
    }

    private static async Task<string> Login(Uri reportUri, string authToken, CancellationToken ct)
    {
        // Only the scheme, host and port of the report URL are kept; the token is escaped so
        // reserved characters survive in the query, and the response body is used as the session
        // id.
        var url = new Uri(
            $"{reportUri.Scheme}://{reportUri.Host}:{reportUri.Port}/init?token={Uri.EscapeDataString(authToken)}");

        using var client = new HttpClient();
        return await client.GetStringAsync(url, ct).ConfigureAwait(false);
    }
}
