namespace Dalnetix.Common.Service.Contract.FileStorage;

/// <summary>
/// Metadata specific for filerepository
/// </summary>
public interface IFileRepositoryInfo
{
    /// <summary>
    /// Root path under which the file repository stores files.
    /// </summary>
    string RepositoryRootPath { get; }
}
