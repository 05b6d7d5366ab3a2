/*
 * Runs the client against a local HttpListener that serves exactly two requests. Each request must
 * carry the signed Authorization header. The test checks that the client keeps requesting pages
 * until the reported total is covered, then merges the items.
 */
using System.Net;
using System.Text;
using Welvolor.PharmInfoSk;

namespace Dalnetix.Tests.PharmInfoSk;

public class PharmInfoClientTests
{
    [Fact]
    public async Task GetSuppliers_signs_requests_and_fetches_every_page()
    {
        HttpListener? listener = null;
        string url = "";
        // Starts at a random port and moves upward until a listener can be started; listeners that
        // fail to start are closed.
        for (var port = Random.Shared.Next(20000, 60000); listener == null; port++)
        {
            url = $"http://localhost:{port}/";
            var l = new HttpListener();
            l.Prefixes.Add(url);
            try { l.Start(); listener = l; } catch (HttpListenerException) { l.Close(); }
        }
        var queries = new List<string>();
        var server = Task.Run(async () =>
        {
            for (var i = 0; i < 2; i++)
            {
                var ctx = await listener.GetContextAsync();
                queries.Add(ctx.Request.Url!.PathAndQuery);
                Assert.StartsWith("EOv1 pub:", ctx.Request.Headers["Authorization"]);
                var page = ctx.Request.QueryString["page"];
                // Every page reports 1500 total items and one supplier whose id is the page
                // number. With the page size of 1000, two pages cover the total, so the client
                // must stop after page 2.
                var body = Encoding.UTF8.GetBytes($"{{\"total\":1500,\"items\":[{{\"id\":{page},\"uniqueName\":\"s{page}\"}}]}}");
                await ctx.Response.OutputStream.WriteAsync(body);
                ctx.Response.Close();
            }
        });

        var suppliers = await Task.Run(() => new PharmInfoClient(url, "pub", "secret").GetSuppliers(includeStocks: true));
        await server;
        listener.Close();
        Assert.Equal([1, 2], suppliers.Select(s => s.Id));
        Assert.Equal("/json/suppliers?includeStocks=1&page=2&pageSize=1000", queries[1]);
    }
}
