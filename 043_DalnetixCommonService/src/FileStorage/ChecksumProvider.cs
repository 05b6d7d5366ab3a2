/*
 * Computes MD5 checksums of files or byte buffers and can return them as Base64 text. A file is
 * opened for reading with no sharing. If that fails with an IOException, the caller may ask for
 * the hash to be taken from a copy placed in a fresh subfolder of the given temp directory, which
 * is deleted afterwards.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using Dalnetix.Common.Service.Contract.FileStorage;

namespace Dalnetix.Common.Service.FileStorage
{
    public class ChecksumProvider : IChecksumProvider
    {
        /// <summary>
        /// Throws FileNotFoundException when the file does not exist. When pEnsureHashComputation
        /// is false, it rethrows the IOException from opening the file.
        /// </summary>
        public byte[] ComputeChecksum(string pFileName, bool pEnsureHashComputation, string pTempDirectory)
        {
            var fileName = pFileName;

            string hashComputeInTempFolderName = null;
            string hashComputeInTempFoldePath = null;

            if(File.Exists(fileName))
            {
                FileStream reader = null;
                try
                {
                    reader = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.None);
                }
                catch (IOException)
                {
                    if (pEnsureHashComputation)
                    {
                        // The subfolder name reuses the base name of a new temp file from
                        // Path.GetTempFileName, so each call gets its own folder.
                        hashComputeInTempFoldePath = pTempDirectory + "\\TempHashCompute_" + Path.GetFileNameWithoutExtension(Path.GetTempFileName());

                        if (!Directory.Exists(hashComputeInTempFoldePath))
                        {
                            Directory.CreateDirectory(hashComputeInTempFoldePath);
                        }

                        hashComputeInTempFolderName = hashComputeInTempFoldePath + @"\" + Path.GetFileName(pFileName);

                        File.Copy(pFileName, hashComputeInTempFolderName);

                        reader = new FileStream(hashComputeInTempFolderName, FileMode.Open, FileAccess.Read, FileShare.None);
                    }
                    else
                        throw;
                }

                byte[] checksum = MD5.Create().ComputeHash(reader);

                reader.Close();
                reader.Dispose();
                reader = null;

                if (pEnsureHashComputation && !string.IsNullOrEmpty(hashComputeInTempFoldePath) && Directory.Exists(hashComputeInTempFoldePath))
                    Directory.Delete(hashComputeInTempFoldePath, true);

                return checksum; 
            }

            throw new FileNotFoundException("File was not found", fileName);
        }

        public string ComputeAndEncodeChecksum(string pFileName, bool pEnsureHashComputation, string pTempDirectory)
        {
            var checksum = ComputeChecksum(pFileName, pEnsureHashComputation, pTempDirectory);
            // An MD5 digest is 16 bytes, so the Base64 text is always 24 characters ending in
            // "==".
            return Convert.ToBase64String(checksum);
        }

        public string ComputeAndEncodeChecksum(byte[] buffer)
        {
            var checksum = MD5.Create().ComputeHash(buffer);
            return Convert.ToBase64String(checksum);
        }
    }
}
