/*
 * Holds one batch history record: status id, name, note, add and change audit stamps, a validity
 * window, optional schedule, application and propagation dates, a script, and the batch's request
 * history records.
 */
using System;
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.VO
{
    [Serializable]
    public class BatchHistoryVO
    {
        #region Constructors

        public BatchHistoryVO() : base()
        {
        }

        /// <summary>
        /// Sets only Id; every other property keeps its default value.
        /// </summary>
        public BatchHistoryVO(int? pId) : base()
        {
            Id = pId;
        }
       
        #endregion

        public int? Id { get; set; }

        public int StatusId { get; set; }

        public string Name { get; set; }

        public string Note { get; set; }

        public DateTime AddDate { get; set; }

        public string AddUser { get; set; }

        public DateTime ChangeDate { get; set; }

        public string ChangeUser { get; set; }

        public DateTime ValidFrom { get; set; }

        public DateTime ValidTo { get; set; }

        public DateTime? ScheduleDate { get; set; }

        public DateTime? ApplicationDate { get; set; }

        public DateTime? PropagationDate { get; set; }

        public string Script { get; set; }

        /// <summary>
        /// Backing field for Requests; it stays null until the list is first read or assigned.
        /// </summary>
        private List<RequestHistoryVO> requests;

        public List<RequestHistoryVO> Requests
        {
            get
            {
                // Creates an empty list on first read, so callers never get null. Even after
                // Requests is set to null, the next read returns a fresh empty list.
                if (requests == null)
                    requests = new List<RequestHistoryVO>();

                return requests;
            }
            set
            {
                requests = value;
            }
        }
    }
}
