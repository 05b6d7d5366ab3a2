/*
 * Hash and file-name helpers. The CalculateCRC overloads compute an MD5 digest of a byte array, a
 * slice of one, or a file's contents, and format its 16 bytes as 32 uppercase hex digits.
 * GetFileNumber pulls a trailing number out of a name.
 */
using System;
using System.Data.Common;
using System.IO;
using System.Security.Cryptography;
using System.Text.RegularExpressions;

namespace welvolor.Common.Utils
{
    public static class Utilities
    {
        public static string CalculateCRC(byte[] data)
        {
            MD5CryptoServiceProvider md5CSP = new MD5CryptoServiceProvider();
            byte[] bHash = md5CSP.ComputeHash(data);
            System.Text.StringBuilder sOutput = new System.Text.StringBuilder();
            for (int i = 0; i < bHash.Length; i++)
            {
                // X2 gives two uppercase digits per byte, so 0x0A becomes 0A and byte order is
                // kept.
                sOutput.Append(bHash[i].ToString("X2"));
            }
            return sOutput.ToString();
        }
        public static string CalculateCRC(byte[] data, int offset, int count)
        {
            MD5CryptoServiceProvider md5CSP = new MD5CryptoServiceProvider();
            byte[] bHash = md5CSP.ComputeHash(data, offset, count);
            System.Text.StringBuilder sOutput = new System.Text.StringBuilder();
            for (int i = 0; i < bHash.Length; i++)
            {
                sOutput.Append(bHash[i].ToString("X2"));
            }
            return sOutput.ToString();
        }
        public static string CalculateCRC(string filePath)
        {
            if (!File.Exists(filePath))
            {
                // A missing file yields null instead of a digest.
                return null;
            }

            // FileShare.Read lets other processes read the file while it is hashed, but not write
            // to it.
            using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return CalculateCRC(stream);
            }
        }
        static string CalculateCRC(Stream stream)
        {
            MD5CryptoServiceProvider md5CSP = new MD5CryptoServiceProvider();
            byte[] bHash = md5CSP.ComputeHash(stream);
            System.Text.StringBuilder sOutput = new System.Text.StringBuilder();
            for (int i = 0; i < bHash.Length; i++)
            {
                sOutput.Append(bHash[i].ToString("X2"));
            }
            return sOutput.ToString();
        }

        public static int GetFileNumber(string fileName)
        {
            // The pattern matches only digits at the very end: 12 in log12, but nothing in
            // log12.txt.
            Regex r = new Regex(@"\d+$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

            try
            {
                Match m = r.Match(fileName);
                if (m.Groups.Count > 1)
                    throw new ApplicationException(string.Format("bad match on file {0} trying to get filenumber", fileName));
                if (m.Groups.Count < 1)
                    return -1;
                // With no match, Groups[0].Value is empty, so int.Parse throws and the catch
                // returns -1. A digit run too long for int overflows and also gives -1.
                return int.Parse(m.Groups[0].Value);
            }
            catch
            {
                return -1;
            }
        }
    }
}
