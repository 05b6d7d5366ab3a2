/*
 * Holds a scheduled job's name, its schedule string and a running flag.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.Kube
{
    public class CronJob
    {
        public string Name { get; set; }

        public string Schedule { get; set; }

        public bool Running { get; set; }
    }
}
