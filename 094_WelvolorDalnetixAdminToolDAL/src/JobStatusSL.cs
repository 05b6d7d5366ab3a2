using Welvolor.Dalnetix.AdminTool.VO;
using welvolor.dalnetix.Core.Objects.StaticLists;

namespace Welvolor.Dalnetix.AdminTool.DAL
{
    /// <summary>
    /// Cached list of the job statuses (the JobStatus type group), looked up by id, by key or by
    /// JobStatusVO.StatusEnum (whose member name is the key).
    /// </summary>
    public class JobStatusSL : DramerexTypeSL<JobStatusVO, JobStatusSL>
    {
        protected JobStatusSL()
        {
        }
    }
}
