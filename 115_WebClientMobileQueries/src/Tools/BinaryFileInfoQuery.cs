/*
 * A request listing file Guids, and a result that pairs an Id with an int FileSize.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Mobile.Queries.Tools
{
    public class BinaryFileInfoQuery
    {
        public List<Guid> Ids { get; set; }
    }

    public class BinaryFileInfoResult
    {
        public Guid Id { get; set; }
        public int FileSize { get; set; }
    }
}
