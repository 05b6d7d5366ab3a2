/*
 * Declares filling template bytes with merge fields, optionally as PDF, and listing the
 * placeholders a template contains.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.Tools.Service.Contract
{
    public interface IExportService
    {
        byte[] FillTemplate(byte[] content, bool pdf, Dictionary<string, dynamic> mergeFields, bool includeSeed, string createUserLogin, byte[] seedImage, bool useDocX, bool loadProfiles = false, Guid? referencedObjectId = null);

        IEnumerable<string> GetPlaceholdersFromTemplate(byte[] content);
    }
}
