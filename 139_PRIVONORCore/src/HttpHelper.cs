using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace PRIVONOR.Core
{
    /// <summary>
    /// Sends JSON requests through a given client and streams response bodies to a file with
    /// progress.
    /// </summary>
    public static class HttpHelper
    {
        private const int BufferSize = 81920;

        /// <summary>
        /// Sends the JSON body (POST unless another method is given; a GET carries no body) with the
        /// extra headers, and returns the response whatever its status code.
        /// </summary>
        public static async Task<HttpResponseMessage> CallService(HttpClient http, string url, string json,
            HttpMethod method, HttpCompletionOption option, CancellationToken token,
            IEnumerable<KeyValuePair<string, string>> headers)
        {
            using var request = new HttpRequestMessage(method ?? HttpMethod.Post, url);
            if (json != null && request.Method != HttpMethod.Get)
            {
                request.Content = new StringContent(json, Encoding.UTF8, "application/json");
            }
            if (headers != null)
            {
                foreach (var header in headers)
                {
                    request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            return await http.SendAsync(request, option, token).ConfigureAwait(false);
        }

        /// <summary>
        /// Copies the response body to the target stream, reporting the percentage done (0 to 100)
        /// whenever it changes; with no known length only 100 is reported, at the end.
        /// </summary>
        public static async Task DownloadWithProgress(HttpResponseMessage response, Stream target,
            Action<int> reportProgress, CancellationToken token)
        {
            long? total = response.Content.Headers.ContentLength;
            using var source = await response.Content.ReadAsStreamAsync(token).ConfigureAwait(false);
            var buffer = new byte[BufferSize];
            long done = 0;
            int lastPercent = -1;
            int read;
            while ((read = await source.ReadAsync(buffer, 0, buffer.Length, token).ConfigureAwait(false)) > 0)
            {
                await target.WriteAsync(buffer, 0, read, token).ConfigureAwait(false);
                done += read;
                if (total > 0)
                {
                    int percent = (int)(done * 100 / total.Value);
                    if (percent != lastPercent)
                    {
                        lastPercent = percent;
                        reportProgress?.Invoke(percent);
                    }
                }
            }
            if (lastPercent != 100)
            {
                reportProgress?.Invoke(100);
            }
        }
    }
}
