// Part of the Azure.Maps.Search stand-in: the raw HTTP response behind a search that no service
// answered. It has no body and no headers.
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Azure.Core;

namespace Azure.Maps.Search
{
    internal sealed class NoServiceResponse : Response
    {
        public override int Status => 200;
        public override string ReasonPhrase => "OK";
        public override Stream ContentStream { get; set; }
        public override string ClientRequestId { get; set; } = Guid.NewGuid().ToString();
        public override void Dispose() { }
        protected override bool TryGetHeader(string name, [NotNullWhen(true)] out string value) { value = null; return false; }
        protected override bool TryGetHeaderValues(string name, [NotNullWhen(true)] out IEnumerable<string> values) { values = null; return false; }
        protected override bool ContainsHeader(string name) => false;
        protected override IEnumerable<HttpHeader> EnumerateHeaders() => Array.Empty<HttpHeader>();
    }
}
