using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Service.Contract.Clm
{
    /// <summary>
    /// Read-only snapshot of a presentation at the moment a new version is
    /// about to be minted. The resolver must NOT mutate anything — CLM owns
    /// the write side of versioning.
    /// </summary>
    public sealed class ClmVersionNumberingContext
    {
        /// <summary>
        /// ExistingVersions is empty by default, never null, so a first version needs no null
        /// check.
        /// </summary>
        public Guid PresentationId { get; init; }
        public Guid? DataOwnerId { get; init; }
        public IReadOnlyList<ClmVersionInfo> ExistingVersions { get; init; } = Array.Empty<ClmVersionInfo>();
    }
}
