/*
 * Request, authorization and serialization helpers for the web layer. AddAppInfoPolicy registers
 * the policy that AuthorizeAppInfoAttribute names, with the requirement AppInfoHandler handles.
 * The file helpers turn uploaded form files into RequestFile objects held fully in memory.
 */
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Linq;
using System.Text.Json;
using Dalnetix.AspNetCore.Attributes;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;

namespace Dalnetix.AspNetCore.Extensions
{
    public static class CoreExtensions
    {
        public static bool IsAjax(this HttpRequest request)
        {
            // Only the exact header value XMLHttpRequest counts, and a missing header compares
            // unequal.
            return request.Headers["X-Requested-With"] == "XMLHttpRequest";
        }

        public static void AddAppInfoPolicy(this AuthorizationOptions options)
        {
            options.AddPolicy(AuthorizeAppInfoAttribute.AppInfoPolicyName, policy =>
            {
                policy.AddRequirements(new AppInfoRequirement());
            });
        }

        public static string Serialize(this DataTable dt)
        {
            var stringWriter = new StringWriter();
            // WriteSchema embeds the table schema so the XML can be read back with its column
            // types.
            dt.WriteXml(stringWriter, XmlWriteMode.WriteSchema);
            return stringWriter.ToString();
        }
        
        public static string ToJson(this object obj, JsonSerializerOptions options = null)
        {
            return JsonSerializer.Serialize(obj, options);
        }

        public static List<RequestFile> GetFiles(this HttpRequest request)
        {
            // Each upload is read completely into memory, and files with no bytes are dropped.
            return request.Form.Files.Select(GetFile).Where(f => f != null).ToList();
        }
    
        public static RequestFile GetFile(this HttpRequest request, int index = 0)
        {
            // An index past the last file gives null, and so does an empty file.
            return GetFile(request.Form.Files.ElementAtOrDefault(index));
        }

        private static RequestFile GetFile(IFormFile formFile)
        {
            if (formFile == null) return null;
            var req = new RequestFile()
            {
                FileName = formFile.FileName
            };
            using (var ms = new MemoryStream())
            {
                formFile.CopyTo(ms);
                req.Content = ms.ToArray();
            }

            if (req.Content.Length == 0)
            {
                return null;
            }
            return req;
        }
    }
}
