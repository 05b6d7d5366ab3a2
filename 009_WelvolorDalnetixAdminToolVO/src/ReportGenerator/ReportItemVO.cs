/*
 * Empty base type that lets ReportVO.ReportItems hold every kind of report row.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.ReportGenerator
{
    public class ReportItemVO
    {
        public ReportItemVO()
        {
        }
    }
}
