/*
 * Reads the repository root from the "file-repository-folder" setting and checks that the folder
 * exists, throwing ApplicationException if not. The result is kept in a static field, so it is
 * read and checked once per process and shared by all instances.
 */
using System;
using System.IO;
using Dalnetix.Common.Service.Contract.FileStorage;
using PRIVONOR.Configuration;

namespace Dalnetix.Common.Service.FileStorage
{
    public class FileRepositoryInfo : IFileRepositoryInfo
    {
        private static string fileRepositoryRoot;
        public string RepositoryRootPath
        {
            get
            {
                if(fileRepositoryRoot == null)
                {
                    var configuredRoot = AppConfiguration.Configuration["file-repository-folder"];
                    if (!Directory.Exists(configuredRoot))
                    {
                        throw new ApplicationException(string.Format("File repository path doesn't exist {0}", configuredRoot));
                    }

                    fileRepositoryRoot = configuredRoot;
                }
                return fileRepositoryRoot;
            }
        }
    }
}
