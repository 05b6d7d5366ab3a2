/*
 * Returns the job status history rows that match a sample object. Each row's job, status and
 * adding user are replaced by fully loaded objects. The DO query runs first, and then every row
 * triggers three further lookups, one for each reference, using the id that reference already
 * carries.
 */
using Welvolor.Dalnetix.AdminTool.DAL;
using Welvolor.Dalnetix.AdminTool.VO;
using welvolor.dalnetix.Core.Objects.StaticLists;
using System;
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.BLL
{
    public class JobStatusHistoryBO
    {
        private static JobStatusHistoryBO _instance;

        /// <summary>
        /// Created on first access and reused after that; the private constructor forces callers
        /// through this property.
        /// </summary>
        public static JobStatusHistoryBO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new JobStatusHistoryBO();
                }

                return _instance;
            }
        }

        private JobStatusHistoryBO() { }

        public List<JobStatusHistoryVO> FindByData(JobStatusHistoryVO pJobStatusHistory)
        {
            try
            {
                List<JobStatusHistoryVO> jobStatusHistoryList = JobStatusHistoryDO.Instance.FindByData(pJobStatusHistory);

                // A null result from the DO is passed back as null, not turned into an empty list.
                if (jobStatusHistoryList != null)
                {
                    foreach (JobStatusHistoryVO jobStatusHistory in jobStatusHistoryList)
                    {
                        // Each row costs three extra lookups, so a list of 50 rows makes 150
                        // calls; a reference without an id throws here and is rewrapped.
                        jobStatusHistory.Job = JobDO.Instance.FindById(jobStatusHistory.Job.Id);
                        jobStatusHistory.JobStatus = DramerexTypeSL<JobStatusVO>.Instance.GetItemById(jobStatusHistory.JobStatus.Id);
                        jobStatusHistory.AddUser = UserDO.Instance.FindById(jobStatusHistory.AddUser.Id);
                    }
                }
                return jobStatusHistoryList;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
    }
}
