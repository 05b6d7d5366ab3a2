/*
 * Business rules for sync-package jobs, built as one shared instance over the job data objects and
 * the sync server. Status changes set JobStatus from the JobStatusSL list and then go through
 * Save. Save compares the job with its stored copy. From that it renews the download code expiry,
 * moves the sync start date up to the earliest allowed date and writes a status history row when
 * the status changes. Lookups replace each loaded job's status with the list entry that has the
 * same id. Public methods rethrow any failure as a BusinessException that wraps the original.
 */
using System;

using System.Collections.Generic;

using System.Text;


using Welvolor.Dalnetix.Server.Synchronizer.Objects;



using Welvolor.Dalnetix.AdminTool.DAL;

using Welvolor.Dalnetix.AdminTool.VO;

using welvolor.dalnetix.Core.Objects;

using welvolor.dalnetix.Core.Objects.StaticLists;

using welvolor.dalnetix.Core.Values.ModuleSettings;

using PRIVONOR.Configuration;

using Serilog;

namespace Welvolor.Dalnetix.AdminTool.BLL
{
	public class JobBO
	{
		/// <summary>
		/// Created on the first read of Instance and reused afterwards.
		/// </summary>
		private static JobBO _instance;
		private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<JobBO>();

		/// <summary>
		/// The constructor is private, so this property is the only way to get a JobBO.
		/// </summary>
		public static JobBO Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new JobBO();
				}

				return _instance;
			}
		}

		private JobBO()
		{

		}
        /// <summary>
        /// Starts from 100000 and keeps it unless the sync module setting is found by key. In that
        /// case the stored DefaultSyncPackageChunksize is returned, even when it is smaller or
        /// zero.
        /// </summary>
        public int DefaultSyncPackageChunkSize()
        {
            const int cDefaultChunkSize = 100000;
            int lAppSyncServerDefaultChunkSize = cDefaultChunkSize;
            try
            {
     
                SyncModuleSetting ss = new SyncModuleSetting();
                var so = new ModuleSettingBO(ss);
                // The value is read from ss, the same object handed to ModuleSettingBO, after
                // FindByKey reports success.
                if (so.FindByKey() == true)
                {
                    lAppSyncServerDefaultChunkSize = ss.DefaultSyncPackageChunksize;
                }



                return lAppSyncServerDefaultChunkSize;
            }
            catch (System.Exception aExc)
            {
                throw new BusinessException(aExc.Message, aExc);
            }

        }

        /// <summary>
        /// Swaps each character found in mapFrom for the character at the same position in mapTo,
        /// so both strings must keep the same length and order. Characters not in the list pass
        /// through unchanged, for example "Čáp" becomes "Cap". A null str throws when str.Length is
        /// read.
        /// </summary>
        public static string RemoveDiacritic(string str)
        {
            StringBuilder sb = new StringBuilder(str.Length);
            const string mapFrom = "áäčďéěíĺľňóôőöŕšťúůűüýřžÁÄČĎÉĚÍĹĽŇÓÔŐÖŔŠŤÚŮŰÜÝŘŽ";
            const string mapTo = "aacdeeillnoooorstuuuuyrzAACDEEILLNOOOORSTUUUUYRZ";
            foreach (char c in str)
            {
                int lIndex = mapFrom.IndexOf(c);
                if (lIndex > -1)
                {
                    sb.Append(mapTo[lIndex]);
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Saves the job and keeps derived fields consistent. A new code (compared with the stored
        /// one) gets an expiry of expireInHours from now. A sync start earlier than the person's
        /// minimum date is raised to it. A status that differs from the stored one, or a job
        /// without an Id, also gets a history entry.
        /// </summary>
        public void Save(JobVO pJob, int expireInHours = 4)
		{
            try
			{
                Guid? lOldStatus = null;
                string lOldDownloadCode = null;
                // Loads the stored copy to learn the previous status and download code. If no
                // stored job is returned, reading cur.JobStatus throws. A null Filename keeps the
                // stored filename instead of clearing it.
                if (pJob.Id != null)
                {
                    JobVO cur = FindById(pJob.Id);
                    lOldStatus = cur.JobStatus.Id;
                    lOldDownloadCode = cur.DownloadCode;
                    if (pJob.Filename == null) pJob.Filename = cur.Filename;
                }
                // Jobs saved without a change user are recorded under a fixed System user, which
                // is also used as AddUser in the history entry.
                if (pJob.ChangeUser == null)
                {
                    pJob.ChangeUser = new UserVO { Id = 11, Login = "System" };
                }

                // For a new job the old code is null, so any non-null code gets an expiry. With
                // the default 4 hours, a save at 10:00 sets 14:00. If both codes are null,
                // CodeExpires is left as is.
                if (lOldDownloadCode != pJob.DownloadCode)
                {
                    // download code was changed
                    pJob.CodeExpires = DateTime.Now.AddHours(expireInHours);
                }

                // PersonForID_0090.Value throws when the person id is null. If either side of the
                // comparison is a null nullable date, the comparison is false and SD_SyncFrom is
                // kept.
                var lDate = TelsaVio.Data.Sql.UserDO.GetSalesHistoricalScriptMinDate(pJob.PersonForID_0090.Value);
                if (lDate > pJob.SD_SyncFrom)
                {
                    pJob.SD_SyncFrom = lDate;
                }

                // The job row is written before the history entry, and the history entry refers to
                // this job object.
                JobDO.Instance.Save(pJob);
                // Saving again with an unchanged status adds no history row. Reset, ReleaseJob,
                // ArchiveJob, StartGeneration and CancelJob rely on this to log only real
                // transitions.
                if (lOldStatus == null || lOldStatus != pJob.JobStatus.Id)
                {
                    JobStatusHistoryVO lStatusHistory = new JobStatusHistoryVO
                    {
                        AddUser = pJob.ChangeUser,
                        AddDate = DateTime.Now,
                        Job = pJob,
                        JobStatus = pJob.JobStatus,
                        Message = pJob.Message
                    };
                    JobStatusHistoryDO.Instance.Save(lStatusHistory);
                }
			}
			catch (Exception exc)
			{
				throw new BusinessException(exc.Message, exc);
			}
		}

        /// <summary>
        /// Loads every job with an empty filter and replaces each status with the list entry.
        /// Archived jobs are skipped only when hideArchived is true. A null result from the data
        /// layer yields an empty list, not null.
        /// </summary>
        public List<JobVO> List(bool hideArchived = false)
        {
            try
            {
                JobVO lFind = new JobVO();
                List<JobVO> list = JobDO.Instance.FindByData(lFind);
                // The archived status id is looked up once, before the loop, and compared by id
                // for each job.
                Guid archivedId = JobStatusSL.Instance.GetItemByKey(JobStatusVO.StatusEnum.Archived.ToString()).Id;
                List<JobVO> ret = new List<JobVO>();
                if (list != null)
                {
                    foreach (JobVO job in list)
                    {
                        if (job.JobStatus.Id == archivedId && hideArchived)
                        {
                            //skip
                        }
                        else
                        {
                            job.JobStatus = JobStatusSL.Instance.GetItemById(job.JobStatus.Id);
                            ret.Add(job);
                        }
                    }    
                }
                
                return ret;
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        /// <summary>
        /// The generator name is passed to the data layer, which picks the job. Returns null when
        /// there is none; otherwise the status is replaced with the list entry.
        /// </summary>
        public JobVO GetJobForGeneration(string generator)
        {
            try
            {
                Log.Information("Start GetJobForGeneration"); 
                JobVO lFind = JobDO.Instance.GetJobForGeneration(generator);
                if (lFind == null)
                {
                   Log.Information("GetJobForGeneration return null"); 
                   return null;
                }
                lFind.JobStatus = JobStatusSL.Instance.GetItemById(lFind.JobStatus.Id);
                return lFind;
              
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        public void SaveSyncClient(Guid pClientId, string pLogin, Guid pUserId, bool pEnableSync, bool pEnableDownload, long pSyncProfileId)
        {
            try
            {
                SyncServerBO.SaveClient(pClientId, pLogin, pUserId, pEnableSync, pEnableDownload, pSyncProfileId);

            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Clears the results of a previous run, including the claiming generator, and puts the job
        /// back to Waiting. Save then logs the transition if the status was different. The download
        /// code is not touched, so its expiry is only renewed if it differs from the stored one.
        /// </summary>
        public void Reset(JobVO pJob)
        {
            try
            {
                pJob.Message = null;
                pJob.FileSize = null;
                pJob.Finished = null;
                pJob.Started = null;
                pJob.Successful = null;
                pJob.Generator = null;
                pJob.JobStatus = JobStatusSL.Instance.GetItemByKey(JobStatusVO.StatusEnum.Waiting);
                Save(pJob);
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Opens syncing for the new client from now with no end date and no user id. It then
        /// disables and logically deletes the previous client, if there is one, and marks the job
        /// Completed. A null NewClientId throws at .Value.
        /// </summary>
        public void ReleaseJob(JobVO pJob)
        {
            try
            {
                SetSyncDates(pJob.NewClientId.Value, null, DateTime.Now, null);
                // Both null and Guid.Empty count as having no current client.
                if (pJob.CurrentClientId != null && pJob.CurrentClientId.Value != Guid.Empty)
                {
                    SyncServerBO.DisableClient(pJob.CurrentClientId.Value);
                    SyncServerBO.DeleteClientLogically(pJob.CurrentClientId.Value, true);
                }

                pJob.JobStatus = JobStatusSL.Instance.GetItemByKey(JobStatusVO.StatusEnum.Completed);
                Save(pJob);
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Only the status changes; Save writes the history entry.
        /// </summary>
        public void ArchiveJob(JobVO pJob)
        {
            try
            {

                pJob.JobStatus = JobStatusSL.Instance.GetItemByKey(JobStatusVO.StatusEnum.Archived);
                Save(pJob);
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Started is set before the status so both are written in the same Save.
        /// </summary>
        public void StartGeneration(JobVO pJob)
        {
            try
            {
                pJob.Started = DateTime.Now;
                pJob.JobStatus = JobStatusSL.Instance.GetItemByKey(JobStatusVO.StatusEnum.Generating);
                Save(pJob);
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Builds the download file name from the job's person, schedule date, country, id and org
        /// unit. This also rewrites underscores in pJob.PersonForName and pJob.PersonForLogin on
        /// the caller's object. Underscores are replaced in these fields because the underscore
        /// separates the fields in the name. A null Schedule throws at .Value.
        /// </summary>
        public static string GetZipFileName(JobVO pJob, bool pDownloadExe)
        {
            try
            {
                string lPersonForOrgUnit = pJob.PersonForOrgUnit;
                // An org unit of 30 or more characters is cut to 27 characters plus "...", giving
                // 30 characters.
                if (lPersonForOrgUnit != null && lPersonForOrgUnit.Length >= 30)
                {
                    lPersonForOrgUnit = lPersonForOrgUnit.Substring(0, 27) + "...";
                }
                if (!String.IsNullOrEmpty(lPersonForOrgUnit))
                {
                    lPersonForOrgUnit = lPersonForOrgUnit.Replace('_', '-');
                }
                
                if (!String.IsNullOrEmpty(pJob.PersonForName))
                {
                    pJob.PersonForName = pJob.PersonForName.Replace('_', '-');
                }

                if (!String.IsNullOrEmpty(pJob.PersonForLogin))
                {
                    pJob.PersonForLogin = pJob.PersonForLogin.Replace('_', '-');
                }

                // For login "jnovak", name "Jan Novák", Id 42, org unit "Sales" and no DVD, the
                // parts are joined as jnovak_Jan Novák_<yyyyMMdd>_<country>_00042_Sales.zip. Later
                // steps turn "Jan Novák" into "JanNovak".
                String lRet = String.Format("{0}_{1}_{2:yyyyMMdd}_{3}_{4:00000}_{5}{6}.zip",
                                                pJob.PersonForLogin,
                                                pJob.PersonForName,
                                                pJob.Schedule.Value,
                                                AppConfiguration.Country,
								                pJob.Id,
                                                lPersonForOrgUnit,
                                                (pJob.GenerateInstallDVD??false)?"_DVD":String.Empty);
                lRet = JobBO.RemoveDiacritic(lRet);
                // Commas become underscores and spaces are removed. Trim then strips only other
                // leading or trailing whitespace.
                lRet = lRet.Replace(",", "_").Replace(" ", "");
                lRet = lRet.Trim();
                lRet = Welvolor.Dalnetix.AdminTool.Common.Utils.StringConverterHelper.IgnoreCultureCharacters(lRet);
                
                if (pDownloadExe)
                {
                    // ChangeExtension replaces the final ".zip", so the dots of a truncated org
                    // unit are kept.
                    lRet = System.IO.Path.ChangeExtension(lRet, ".exe");
                }

                return lRet;
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Only New, Waiting, DownloadExpired and Failed jobs may be cancelled. A null job or a job
        /// with a null status throws ArgumentException, which CancelJob wraps.
        /// </summary>
        private static bool CancelAllowed(JobVO job)
        {
            if (job?.JobStatus == null) throw new ArgumentException();
            switch (job.JobStatus.Status)
            {
                case JobStatusVO.StatusEnum.New:
                case JobStatusVO.StatusEnum.Waiting:
                case JobStatusVO.StatusEnum.DownloadExpired:
                case JobStatusVO.StatusEnum.Failed:
                    return true;
            }

            return false;
        }
      

        /// <summary>
        /// Reloads the job by id, so the decision uses the stored status and not the caller's copy.
        /// The reloaded object is saved, and pJob itself is not updated. When cancelling is not
        /// allowed, it returns without any change.
        /// </summary>
        public void CancelJob(JobVO pJob)
        {
            try
            {
                JobVO job = FindById(pJob.Id);
                if (!CancelAllowed(job))
                {
                    return;
                }
                if (job.NewClientId != null && job.NewClientId.Value != Guid.Empty)
                {
                    // The prepared new client is dropped, and the field is cleared so the saved
                    // job no longer points to it.
                    SyncServerBO.DropClient(job.NewClientId.Value);
                    job.NewClientId = null;
                }
                if (job.CurrentClientId != null && job.CurrentClientId.Value != Guid.Empty)
                {
                    // The previous client is re-enabled and its sync dates are cleared, undoing
                    // what ReleaseJob would have set.
                    SyncServerBO.EnableClient(job.CurrentClientId.Value);
                    SyncServerBO.SetSyncDatesForClient(job.CurrentClientId.Value, null, null, null);
                }
                  
                // A job already claimed by a generator ends as CancelError; otherwise it ends as
                // Cancelled.
                job.JobStatus = JobStatusSL.Instance.GetItemByKey(job.Generator != null ? 
                        Welvolor.Dalnetix.AdminTool.VO.JobStatusVO.StatusEnum.CancelError : 
                        Welvolor.Dalnetix.AdminTool.VO.JobStatusVO.StatusEnum.Cancelled);
                Save(job);
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
            
        }


        public JobVO GetConflictingJob(Guid pUserId)
        {
            try
            {
                return JobDO.Instance.GetConflictingJob(pUserId);
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        public List<JobVO> GetCancelledJobs()
        {
            try
            {
                JobVO lFind = new JobVO();
                // The filter carries only the Cancelled status, so the data layer matches on that
                // status.
                lFind.JobStatus = JobStatusSL.Instance.GetItemByKey(JobStatusVO.StatusEnum.Cancelled);
                return JobDO.Instance.FindByData(lFind);
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        
        /// <summary>
        /// Statuses are replaced with list entries. Unlike List, a null result from the data layer
        /// is returned as null.
        /// </summary>
        public List<JobVO> GetJobsForArchivation()
        {
            try
            {
                var list =  JobDO.Instance.GetJobsForArchivation();
                if (list != null)
                {
                    foreach (JobVO job in list)
                    {
                        job.JobStatus = JobStatusSL.Instance.GetItemById(job.JobStatus.Id);
                    }
                }
                return list;
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Same handling as GetJobsForArchivation, including passing a null list through.
        /// </summary>
        public List<JobVO> GetJobsForDeletion()
        {
            try
            {
                var list =  JobDO.Instance.GetJobsForDeletion();
                if (list != null)
                {
                    foreach (JobVO job in list)
                    {
                        job.JobStatus = JobStatusSL.Instance.GetItemById(job.JobStatus.Id);
                    }
                }
                return list;
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Passes the values to the sync server and returns the Guid it reports.
        /// </summary>
        public Guid? SetSyncDates(Guid? pClientId, Guid? pUserId, DateTime? pSyncAllowedFrom, DateTime? pSyncAllowedTo)
        {
            try
            {
                return SyncServerBO.SetSyncDatesForClient(pClientId, pUserId, pSyncAllowedFrom, pSyncAllowedTo);
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }


        /// <summary>
        /// Copies each sync server profile into the admin tool's own profile object, field by
        /// field. A null list from the server throws in the loop and is wrapped.
        /// </summary>
        public List<Welvolor.Dalnetix.AdminTool.VO.SyncProfileVO> ListSyncProfiles()
        {
            try
            {
                var ret = new List<Welvolor.Dalnetix.AdminTool.VO.SyncProfileVO>();
                var lst = SyncServerBO.ListSyncProfiles();
                
                foreach (var pro in lst)
                {
                    Welvolor.Dalnetix.AdminTool.VO.SyncProfileVO spvo = new Welvolor.Dalnetix.AdminTool.VO.SyncProfileVO();
                    spvo.Id = pro.Id;
                    spvo.Name = pro.Name;
                    spvo.Alias = pro.Alias;
                    spvo.Description = pro.Description;
                    spvo.ProfileSyncScript = pro.ProfileSyncScript;
                    spvo.ProfileDBGenScript = pro.ProfileDBGenScript;
                    spvo.ProfileSyncScriptChecksum = pro.ProfileSyncScriptChecksum;
                    spvo.ProfileDBGenScriptChecksum = pro.ProfileDBGenScriptChecksum;
                    spvo.BaseProfileId = pro.BaseProfileId;
                    ret.Add(spvo);
                }
                return ret;
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }

           
        }

        public DateTime? GetLastSyncDateForUser(Guid pUserId)
        {
            try
            {
                Nullable<DateTime> res = SyncServerBO.GetLastSyncDateForUser(pUserId);
                return res;
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }
        
        public string GetSyncProfileScript(long pProfileId, bool pUseForSync)
        {
            try
            {
              return SyncServerBO.GetSyncProfileScript(pProfileId, pUseForSync);
            }


            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

    

        public void SetForceDownloaded(JobVO pJob)
        {
            try
            {
                JobDO.Instance.SetForceDownloaded(pJob);
            }


            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Finds the job by its NewClientId and, if several match, takes the first. Throws when
        /// none is found. Writes install time, operator and log through JobDO directly. This
        /// bypasses Save, so no history, code expiry or sync date rule applies.
        /// </summary>
        public void UpdateJobWithInstallation(Guid clientId, string operatorName, byte[] log)
        {
            try
            {
                //search for job by SyncClientId
                
                JobVO jobVo = new JobVO();
                jobVo.NewClientId = clientId;
                var list = JobDO.Instance.FindByData(jobVo);
                if (list == null || list.Count == 0)
                {
                    throw new Exception($"No job for client ID {clientId}");
                }

                jobVo = list[0];
                jobVo.InstallTime = DateTime.Now;
                jobVo.InstallOperator = operatorName;
                jobVo.InstallLog = log;


                JobDO.Instance.Save(jobVo);
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }

        /// <summary>
        /// Sets an explicit expiry and writes it through JobDO directly, bypassing the history and
        /// code expiry logic of Save. If no job is returned for jobId, the property access throws
        /// and is wrapped.
        /// </summary>
        public JobVO SetExpiration(int jobId, DateTime expiration)
        {
            try
            {
                // get job
                JobVO job = JobDO.Instance.FindById(jobId);
                // modify expiration
                job.CodeExpires = expiration;
                // save
                JobDO.Instance.Save(job);
                // return updated job
                return job;
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
        }
        #region "LOOKUP"

		/// <summary>
		/// Returns the data layer's result as is, without replacing the status with the list entry.
		/// </summary>
		public virtual JobVO FindById(int? pId)
		{
			try
			{
				return JobDO.Instance.FindById(pId);
			}
			catch (Exception exc)
			{
                throw new BusinessException(exc.Message, exc);
			}
		}

		/// <summary>
		/// Query by example: the data layer matches jobs on the fields set in pJob.
		/// </summary>
		public virtual List<JobVO> Find(JobVO pJob)
		{
            try
            {
                return JobDO.Instance.FindByData(pJob);
            }
            catch (Exception exc)
            {
                throw new BusinessException(exc.Message, exc);
            }
		}
		#endregion
	}
}
