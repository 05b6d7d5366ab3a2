/*
 * A report row pairing a name with a group name, both plain strings that read null until set. The
 * constructor only calls the ReportItemVO base constructor.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.ReportGenerator
{
    public class UserGroupReportItemVO : ReportItemVO
    {
        private string name;
        private string group;

        public UserGroupReportItemVO()
            : base()
        {
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Group
        {
            get { return group; }
            set { group = value; }
        }
    }
}
