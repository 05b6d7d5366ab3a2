/*
 * Pairs a task Guid with an actionid string, as DoItQuery does for orders.
 */
using System;

namespace WebClient.Mobile.Queries.Task
{
    public class TaskDoItQuery
    {
        public Guid id { get; set; }
        public string actionid { get; set; }
    }
}
