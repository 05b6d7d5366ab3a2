/*
 * Roots the repository in the temp folder given by Path.GetTempPath, read afresh on each access.
 */
using System.IO;
using Dalnetix.Common.Service.Contract.FileStorage;

namespace Dalnetix.Common.Service.FileStorage
{
    public class TempFileRepositoryInfo : IFileRepositoryInfo
    {
        public string RepositoryRootPath
        {
            get { return Path.GetTempPath(); }
        }
    }
}
