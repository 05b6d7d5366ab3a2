/*
 * Loads a stored template through ITemplateStoreDao and turns its bytes into an ITemplate. A key
 * that parses as a Guid is looked up by id; any other key is looked up by name, and the first
 * match is taken. Zip templates are unpacked into a cshtml text body plus linked resources taken
 * from a top-level resources folder. Xslt, cshtml and xml templates are decoded as text. Every
 * other extension keeps only the raw bytes in Data.
 */
using Welvolor.Templates;
using PRIVONOR.Core;
using Dalnetix.Templates.Dao.Contract;
using Dalnetix.Templates.Domain;
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace Dalnetix.Templates;

public class DalnetixBinaryTemplateManager : ITemplateManager
{
    public ITemplateStoreDao TemplateStoreDao { get; set; }

    public ITemplate GetTemplate(string key)
    {
        TemplateStore store;
        // For example, a key in Guid form such as "3f2504e0-4f89-11d3-9a0c-0305e82c3301" goes to
        // Find, while "Invoice" goes to FindByName.
        if (Guid.TryParse(key, out Guid id))
        {
            store = TemplateStoreDao.Find(id, false);
        }
        else
        {
            // When several stores share a name, only the first one returned is used. An unknown
            // name yields null and the exception below.
            store = TemplateStoreDao.FindByName(key).FirstOrDefault();
        }

        if (store == null)
            throw new ArgumentException(string.Format("Template with key '{0}' is not found", key));

        // Description is copied from Name. Data keeps the raw stored bytes for every extension,
        // including zip archives.
        var t = new Template()
        {
            Id = store.Id.ToString(),
            Name = store.Name,
            Extension = store.Extension,
            Description = store.Name,
            Data = store.Data
        };
        // The comparison ignores case, so "ZIP" also counts. Extension is then rewritten to
        // cshtml, so later adapter and renderer lookups by extension see cshtml, not zip.
        if ("zip".Equals(store.Extension, StringComparison.InvariantCultureIgnoreCase))
        {
            // this a Zip template, all files are stored in zip
            t.Extension = "cshtml";

            using (var zipStream = new MemoryStream(store.Data))            
            using (var zipArchive = new ZipArchive(zipStream, ZipArchiveMode.Read))                           
                foreach (var entry in zipArchive.Entries)
                {
                    // GetDirectoryName returns "resources" only for entries directly inside a
                    // top-level resources folder. For example, "resources/logo.png" qualifies, but
                    // "a/resources/logo.png" gives a longer directory and is not treated as a
                    // resource.
                    var dir = Path.GetDirectoryName(entry.FullName);
                    var ext = Path.GetExtension(entry.FullName);

                    if ("resources".Equals(dir, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // this is the resource file
                        if (!string.IsNullOrEmpty(entry.Name) && !entry.Name.StartsWith('.'))
                        {
                            // Reached only for entries with a non-empty name that doesn't start
                            // with a dot. Directory entries have an empty Name. The content type
                            // is derived from the file name.
                            var res = new LinkedResource
                            {
                                Name = entry.Name
                            };
                            res.ContentType = MimeTypeExt.GetMimeType(res.Name);

                            using (var stream = entry.Open())
                            using (var bufferStream = new MemoryStream())
                            {
                                // The entry stream is copied into memory so the resource keeps its
                                // bytes after the archive and its stream are disposed.
                                stream.CopyTo(bufferStream);
                                res.Data = bufferStream.ToArray();

                                t.Resources.Add(res);
                            }
                        }
                    }
                    // this is the main template source file
                    else if (".cshtml".Equals(ext) && !"__MACOSX".Equals(dir))
                    {
                        // The ".cshtml" check is case-sensitive, so "page.CSHTML" is ignored. When
                        // several .cshtml entries match, each one overwrites TextData, and the
                        // last entry in archive order wins.
                        using (var stream = entry.Open())
                        using(var sr = new StreamReader(stream, Encoding.UTF8))
                        {
                            t.TextData = sr.ReadToEnd();
                        }
                    }
                }
        }
        else if ("xslt".Equals(store.Extension, StringComparison.OrdinalIgnoreCase) ||
            "cshtml".Equals(store.Extension, StringComparison.OrdinalIgnoreCase) ||
            "xml".Equals(store.Extension, StringComparison.OrdinalIgnoreCase))
        {
            // Encoding.Unicode reads the bytes as UTF-16 little-endian, unless the data starts
            // with a byte-order mark; StreamReader then follows the mark.
            using (var ms = new MemoryStream(store.Data))
            using (var sr = new StreamReader(ms, Encoding.Unicode))
            {
                t.TextData = sr.ReadToEnd();
            }
        }

        // For extensions other than zip, xslt, cshtml and xml, only Data carries the content.
        return t;
    }

    public void CreateTemplate(ITemplate template)
    {
        throw new NotImplementedException();
    }

    public void RemoveTemplate(string key)
    {
        throw new NotImplementedException();
    }
}
