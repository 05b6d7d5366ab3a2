/*
 * Optional id and subjectid Guids plus a subjecttype string.
 */
using System;

namespace WebClient.Mobile.Queries.Task
{
    public class TaskDetailQuery
    {
        public Guid? id { get; set; }
        public Guid? subjectid { get; set; }
        public string subjecttype { get; set; }
    }
}
