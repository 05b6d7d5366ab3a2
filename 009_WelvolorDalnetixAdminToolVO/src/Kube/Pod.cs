/*
 * Carries one pod's name, status, restart count, optional start time, version, deployment and
 * ready text as plain settable values.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.Kube
{
    public class Pod
    {
        public string Name { get; set; }

        public string Status { get; set; }

        public int Restarts { get; set; }

        public DateTime? StartedAt { get; set; }

        public string Version { get; set; }

        public string Deployment { get; set; }

        public string Ready { get; set; }
    }
}
