/*
 * Holds one settable static IDocumentHost that the extension helpers read on every call. A null
 * host or a null document counts as absent: the checks return false and DocumentsOf returns an
 * empty sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace TelsaVio.Client.Win.Base.Services
{
    /// <summary>
    /// Shared "current document host" service.
    /// </summary>
    public static class DocumentHost
    {
        public static IDocumentHost Current { get; set; }

        public static bool IsShellDocument(this object document)
        {
            if (document == null) return false;
            var host = Current;
            return host != null && host.Documents.Contains(document);
        }

        public static bool IsActiveDocument(this object document)
        {
            if (document == null) return false;
            // Both sides are typed object, so this compares by reference.
            return Current?.ActiveDocument == document;
        }

        public static IEnumerable<T> DocumentsOf<T>() where T : class
        {
            return Current?.Documents.OfType<T>() ?? Enumerable.Empty<T>();
        }
    }
}
