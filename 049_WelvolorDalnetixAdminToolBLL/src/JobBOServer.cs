/*
 * Issues and renews time-limited download codes for jobs. UpdateCode loads a job by id, sets
 * CodeExpires to the current local time plus the hours from GetExpiresInHours, stores a fresh code
 * from GenerateCode and saves the job. RefreshExpiration does the same steps but keeps the
 * existing code. Each method rethrows any exception as a BusinessException that carries the
 * original message and exception.
 */
using Welvolor.Dalnetix.AdminTool.DAL;
using Welvolor.Dalnetix.AdminTool.VO;
using welvolor.dalnetix.Core.Objects;
using Serilog;
using System;
using System.Linq;
using System.Security.Cryptography;

namespace Welvolor.Dalnetix.AdminTool.BLL
{
    public static class JobBOServer
    {
        public static JobVO UpdateCode(int pJobId, string host)
        {
            try
            {
                JobVO job = JobDO.Instance.FindById(pJobId);

                int expiresInHours = GetExpiresInHours();
                // DateTime.Now gives local server time, so with the 2-hour default a call at 10:00
                // sets the expiry to 12:00 local.
                job.CodeExpires = DateTime.Now.AddHours(expiresInHours);
                job.DownloadCode = GenerateCode(host);
                JobDO.Instance.Save(job);
                return job;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public static int GetExpiresInHours()
        {
            try
            {
                ModuleSettings.DbGenSettings settings = ModuleSettingBO.Load<ModuleSettings.DbGenSettings>();
                // A setting of zero or less falls back to 2 hours: a stored 0 or -5 yields 2,
                // while a stored 6 yields 6.
                return (settings.CodeExpiryInHours > 0) ? settings.CodeExpiryInHours : 2;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public static string GenerateCode(string host)
        {
            try
            {
                String[] hostCode = host.Split(new char[] { '.' });
                var chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
                // Draws 16 characters independently from the 36-character set using the
                // cryptographic RandomNumberGenerator, so each position is uniform over A-Z and
                // 0-9.
                var idChars = Enumerable.Repeat(chars, 16).Select(s => s[RandomNumberGenerator.GetInt32(s.Length)]).ToArray();
                String nBatchId =  new String(idChars);
                // The prefix is the text before the first dot, so host "alpha.beta" gives "alpha-"
                // plus the 16 characters, and a host with no dot is used whole; a null host throws
                // and is rewrapped.
                return hostCode[0] + "-" + nBatchId;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public static JobVO RefreshExpiration(int jobId)
        {
            try
            {
                JobVO job = JobDO.Instance.FindById(jobId);

                int expiresInHours = GetExpiresInHours();
                job.CodeExpires = DateTime.Now.AddHours(expiresInHours);
                JobDO.Instance.Save(job);
                return job;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
    }
}
