/*
 * Carries one required task Guid.
 */
using System;

namespace WebClient.Mobile.Queries.Task
{
    public class TaskDeleteQuery
    {
        public Guid id { get; set; }
    }
}
