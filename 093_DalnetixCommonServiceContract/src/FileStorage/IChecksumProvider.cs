/*
 * Checksum contract that gives raw checksum bytes for a named file, or an encoded string form
 * taken from either a file or an in-memory buffer.
 */
namespace Dalnetix.Common.Service.Contract.FileStorage;

/// <summary>
/// Provides of checksums for file
/// </summary>
public interface IChecksumProvider
{
    byte[] ComputeChecksum(string pFileName, bool pEnsureHashComputation, string pTempDirectory);

    string ComputeAndEncodeChecksum(string pFileName, bool pEnsureHashComputation, string pTempDirectory);

    string ComputeAndEncodeChecksum(byte[] buffer);
}
