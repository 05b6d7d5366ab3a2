/*
 * Describes a scheduled import job. It holds creation, scheduling, start and finish times, a
 * status, the template and user, the uploaded file bytes, unprocessed data, stats, a message, a
 * script and the job's items. Clone copies the job and clones each item through
 * ImportJobItemVO.Clone.
 */
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.DataImport
{
    // ELU_IMPORTJOB
    public class ImportJobVO
    {
        private List<ImportJobItemVO> items;

        public int? Id { get; set; }

        public DateTime Created { get; set; }

        public DateTime Scheduled { get; set; }

        public DateTime? Started { get; set; }

        public DateTime? Finished { get; set; }

        public JobStatus Status { get; set; }

        public ImportTemplateVO Template { get; set; }

        /// <summary>
        /// Read-only and derived from Template, so it is null whenever Template is null and cannot
        /// be set on its own.
        /// </summary>
        public int? TemplateId
        {
            get
            {
                return Template == null ? null : Template.Id;
            }
        }

        public UserVO User { get; set; }

        public byte[] File { get; set; }

        public string UnprocessedData { get; set; }

        public string Stats { get; set; }

        public string Message { get; set; }

        public string Script { get; set; }

        public List<ImportJobItemVO> Items
        {
            get
            {
                if (items == null)
                {
                    items = new List<ImportJobItemVO>();
                }
                return items;
            }
            set
            {
                items = value;
            }
        }

        public ImportJobVO()
        {
            
        }

        public ImportJobVO(int pId)
        {
            Id = pId;
        }

        /// <summary>
        /// A null Id becomes 0. Template is cloned deeply, while the File byte array and User are
        /// shared with the source.
        /// </summary>
        public ImportJobVO Clone()
        {
            ImportJobVO clone = new ImportJobVO(Id.HasValue ? Id.Value : 0)
            {
                Created = this.Created,
                Scheduled = this.Scheduled,
                Started = this.Started,
                Finished = this.Finished,
                Status = this.Status,
                Template = (Template != null ? this.Template.Clone() : null),
                File = this.File,
                UnprocessedData = this.UnprocessedData,
                Stats = this.Stats,
                Message = this.Message,
                User = this.User
            }; 

            foreach (ImportJobItemVO item in Items)
            {
                clone.Items.Add(item.Clone());
            }
            return clone;
        }
    }
}
