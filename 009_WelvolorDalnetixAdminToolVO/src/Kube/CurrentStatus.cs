/*
 * Groups the pod list and the scheduled-job list of one status snapshot into a single object.
 */
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.VO.Kube
{
    public class CurrentStatus
    {
        public List<Pod> Pods { get; set; }

        public List<CronJob> CronJobs { get; set; }
    }
}
