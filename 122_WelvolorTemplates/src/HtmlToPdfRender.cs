/*
 * Renders a template to PDF by posting it as multipart form data to an external conversion service
 * and copying the service's response into the output stream. The template's Data is either a
 * folder path, from which index.html and the files of its resources subfolder are read, or a
 * stream holding the index page, with the template's Resources added from memory. The service URL
 * comes from a supplied function, called on first render and kept with "/Export/HtmlToPdf"
 * appended.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using PRIVONOR.Core;
using Serilog;

namespace Welvolor.Templates;

public class HtmlToPdfRender : IRender
{
    private static readonly ILogger Log = Serilog.Log.ForContext<HtmlToPdfRender>();

    private const string IndexFilename = "index.html";

    /// <summary>
    /// Built lazily from _convertServiceUrlInitializer on first Render and reused by later calls.
    /// </summary>
    private Uri _convertServiceUri;
    private readonly Func<string> _convertServiceUrlInitializer;

    public HtmlToPdfRender(Func<string> convertServiceUrlInitializer)
    {
        _convertServiceUrlInitializer = convertServiceUrlInitializer;
    }

    public void Render(ITemplate template, IDataAdapter data, Stream writer)
    {
        MultipartFormDataContent content;

        // A string counts only if it names an existing directory; any other string is not a Stream
        // either, so it reaches the throw. Content built from a folder is disposed when Render
        // ends, which also disposes the file streams it opened; content built from the caller's
        // stream is left undisposed.
        if (template.Data is string { } directory && Directory.Exists(directory))
            content = PrepareFromDirectory(directory);
        else if (template.Data is Stream)
            content = PrepareFromStreams(template);
        else
            throw new ArgumentOutOfRangeException(nameof(template),
                "Template data is expected to be a template folder or stream");
        using IDisposable ownedContent = template.Data is string ? content : null;

        // Trailing slashes are trimmed first, so a base URL ending in "/" does not give a doubled
        // slash before Export. Under a race the factory may run more than once, but only one Uri
        // is stored.
        LazyInitializer.EnsureInitialized(ref _convertServiceUri, () =>
            new Uri(_convertServiceUrlInitializer().TrimEnd('/') + "/Export/HtmlToPdf"));

        HttpRequestMessage request = new()
        {
            Content = content,
            Method = HttpMethod.Post,
            RequestUri = _convertServiceUri
        };
        using HttpClient httpClient = new();
        {
            // Sends synchronously, blocking the calling thread. A non-success status is logged and
            // nothing is written, so the caller gets empty output instead of an exception.
            HttpResponseMessage response = httpClient.Send(request);
            if (response.IsSuccessStatusCode)
                response.Content.CopyTo(writer, null, CancellationToken.None);
            else
                Log.Warning("Unable to render PDF, service returned {StatusCode}", response.StatusCode);
        }
    }

    /// <summary>
    /// Wraps a stream as one form-data part named by type, carrying the file name and a MIME type
    /// that MimeTypeExt derives from that name.
    /// </summary>
    private static StreamContent CreateFileContent(Stream stream, string type, string fileName)
    {
        StreamContent content = new(stream)
        {
            Headers =
            {
                ContentDisposition = new ContentDispositionHeaderValue("form-data")
                {
                    Name = type, FileName = fileName
                },
                ContentType = new MediaTypeHeaderValue(MimeTypeExt.GetMimeType(fileName))
            }
        };
        return content;
    }

    /// <summary>
    /// Starts the multipart body with the index page as its first part, named "index" with file
    /// name index.html.
    /// </summary>
    private static MultipartFormDataContent CreateContent(Stream indexStream)
    {
        MultipartFormDataContent result = new()
        {
            CreateFileContent(indexStream, "index", IndexFilename)
        };
        return result;
    }

    /// <summary>
    /// Requires index.html directly under baseDir, else throws TemplateException, then adds each
    /// file directly in baseDir/resources, not in its subfolders, as a part named "resource".
    /// </summary>
    private static MultipartFormDataContent PrepareFromDirectory(string baseDir)
    {
        string index = Path.Combine(baseDir, IndexFilename);
        if (!File.Exists(index))
            throw new TemplateException("Missing index.html in root folder");

        // This stream and the resource streams stay open until the returned content is disposed.
        Stream indexStream = File.OpenRead(index);
        MultipartFormDataContent content = CreateContent(indexStream);

        string resourcesDir = Path.Combine(baseDir, "resources");

        if (Directory.Exists(resourcesDir))
        {
            foreach (string file in Directory.EnumerateFiles(resourcesDir))
            {
                string fileName = Path.GetFileName(file);
                Log.Information("Appending resource {File}", fileName);
                content.Add(CreateFileContent(File.OpenRead(file), "resource", fileName));
            }
        }
        return content;
    }

    /// <summary>
    /// Uses the template's Data stream as the index page and adds each linked resource's bytes,
    /// through a MemoryStream, as a part named "resources".
    /// </summary>
    private static MultipartFormDataContent PrepareFromStreams(ITemplate template)
    {
        Stream indexStream = (Stream)template.Data;
        
        MultipartFormDataContent content = CreateContent(indexStream);
        // template.Resources must be non-null here; the Template class starts it as an empty list.
        foreach (LinkedResource res in template.Resources)
        {
            MemoryStream memoryStream = new(res.Data);
            content.Add(CreateFileContent(memoryStream, "resources", res.Name));
        }
        
        return content;
    }
}
