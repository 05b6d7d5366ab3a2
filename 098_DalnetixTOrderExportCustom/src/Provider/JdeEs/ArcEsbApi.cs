/*
 * Talks to a remote file API over HTTP through one WebClient whose auth-token header and JSON
 * content type are set in the constructor. GetFiles lists every file at the base endpoint, keeps
 * zip files in the Receive folder of the fixed connector, and then downloads each kept file's full
 * record from a key-style URL built by GetFileUrl. DeleteFile sends a DELETE to that same URL, and
 * SendFile posts a JSON record with the bytes into the Send folder. Because one WebClient is
 * reused, calls on one instance should not overlap.
 */
using Dalnetix.TOrder.Export.Contract.Result;
using Dalnetix.TOrder.Service.Contract.Dto;
using Serilog;
using System;
using System.Collections.Generic;
using System.Configuration.Provider;
using System.Linq;
using System.Net;

namespace Dalnetix.TOrder.Export.Custom.Provider.JdeEs
{
    using System.Collections.Specialized;
    using System.Net.Http;
    using System.Text.Json;

    public class ArcEsbApi
    {
        const string BaseUrl = "https://arcesb.example:8001/api.rsc/files";
        const string ConnectorId = "Zalrolin_ES_EDI";
        static readonly ILogger Log = Serilog.Log.ForContext<ArcEsbApi>();
        /// <summary>
        /// Shared by every request, so the headers added in the constructor go out with each call.
        /// </summary>
        readonly WebClient _http = new WebClient();
        /// <summary>
        /// Camel-case names and case-insensitive matching map the API's JSON onto the Pascal-case
        /// DTO properties. Only the file-list call uses these options; the per-file download and
        /// SendFile use the serializer defaults.
        /// </summary>
        static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions
        {
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
            PropertyNameCaseInsensitive = true,
            IgnoreNullValues = true
        };

        public ArcEsbApi()
        {
            _http.Headers.Add("x-arcesb-authtoken", "<arcesb-auth-token>");
            _http.Headers.Add("Content-Type", "application/json");
        }

        /// <summary>
        /// This is an iterator, so nothing runs until the caller starts enumerating. Each file's
        /// content is fetched only as the caller reaches it, which lets a caller delete one file
        /// before the next is downloaded. The filter is case-insensitive on the extension, so
        /// "A.ZIP" is kept.
        /// </summary>
        public IEnumerable<ArcEsbFileDto> GetFiles()
        {
            // Retrieve all files
            var all = JsonSerializer.Deserialize<ArcEsbFileListDto>(_http.DownloadData(BaseUrl + "/"), JsonOptions).Value
                .Where((f) => f.Folder == "Receive" && f.ConnectorId == ConnectorId && f.Filename.EndsWith(".zip", StringComparison.InvariantCultureIgnoreCase))
                .ToList();


            // The filtered list is built first, so one list request serves the whole loop.
            foreach (var dto in all)
            {
                // Get file contents
                string url = GetFileUrl(dto);
                // Parsed without JsonOptions, so property matching here follows the default
                // case-sensitive rules.
                var file = JsonSerializer.Deserialize<ArcEsbFileDto>(_http.DownloadData(url));
                yield return file;
            }
        }
        /// <summary>
        /// Delete file from server
        /// </summary>
        public void DeleteFile(ArcEsbFileDto dto)
        {
            var url = GetFileUrl(dto);
            // WebClient has no delete helper, so an empty upload with the method string "DELETE"
            // sends the request.
            _http.UploadData(url, HttpMethod.Delete.ToString(), Array.Empty<byte>());
        }

        /// <summary>
        /// Gets the file url.
        /// </summary>
        /// <param name="dto">The dto.</param>
        private static string GetFileUrl(ArcEsbFileDto dto)
        {
            // Builds an entity-key style address from four fields. For example, connector C,
            // folder Receive, file a.zip and message M give the base followed by
            // (ConnectorId='C',Folder='Receive',Filename='a.zip',MessageId='M'). Values are
            // inserted as they are, without escaping.
            return $"{BaseUrl}(ConnectorId='{dto.ConnectorId}',Folder='{dto.Folder}',Filename='{dto.Filename}',MessageId='{dto.MessageId}')";
        }

        public void SendFile(string filename, byte[] content) {
            // FileSize is the array length, for example 1024 for a 1 KB file. MessageId and
            // Subfolder go out as empty strings.
            var filedto = new ArcEsbFileDto
                          {
                              ConnectorId = ConnectorId,
                              Content = content,
                              Filename = filename,
                              FileSize = content.Length,
                              Folder = "Send",
                              MessageId = String.Empty,
                              Subfolder = String.Empty,
            };

            var bytes = JsonSerializer.SerializeToUtf8Bytes(filedto);
            try {
                _http.UploadData(BaseUrl + "/", bytes);
            } catch (WebException ex) {
                // Wraps the failure in a ProviderException carrying the HTTP status when the
                // server answered. Without a response, for example on a timeout, the status part
                // is empty.
                throw new ProviderException($"Sending failed (status code {(ex.Response as HttpWebResponse)?.StatusCode}): {ex.Message}", ex);
            }
        }
    }
}
