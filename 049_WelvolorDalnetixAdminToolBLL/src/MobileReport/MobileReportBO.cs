/*
 * Static facade for mobile-report users, reports, roles, customers and categories. Each method
 * forwards unchanged to the shared MobileReportDO.Instance and returns its result. No exceptions
 * are wrapped here, so data-layer exceptions reach the caller unchanged.
 */
using System.Collections.Generic;

using Welvolor.Dalnetix.AdminTool.VO.MobileReport;
using Welvolor.Dalnetix.AdminTool.DAL;

namespace Welvolor.Dalnetix.AdminTool.BLL.MobileReport
{
    public class MobileReportBO :BaseBO
    {
        /// <summary>
        /// The list methods pass the corporate value through to filter their results; GetTypesList
        /// takes no such argument.
        /// </summary>
        public static List<MRUserVO> GetUserList(string corporate)
        {
            return MobileReportDO.Instance.GetUserList(corporate);
        }
        public static List<MRReportVO> GetReportList(string corporate)
        {
            return MobileReportDO.Instance.GetReportList(corporate);

        }
        public static List<MRRoleVO> GetRoleList(string corporate)
        {
            return MobileReportDO.Instance.GetRoleList(corporate);
        }
        public static List<MRCustomerVO> GetCustomerList(string corporate)
        {
            return MobileReportDO.Instance.GetCustomerList(corporate);
        }
        public static List<MRCategoryVO> GetCategoryList(string corporate)
        {
            return MobileReportDO.Instance.GetCategoryList(corporate);
        }
        public static List<MRTypeVO> GetTypesList()
        {
            return MobileReportDO.Instance.GetTypesList();
        }
        /// <summary>
        /// The save methods hand the value object to the data object, which decides between insert
        /// and update.
        /// </summary>
        public static void SaveUser(MRUserVO vo)
        {
            MobileReportDO.Instance.SaveUser(vo);
        }
        public static void SaveReport(MRReportVO vo)
        {
            MobileReportDO.Instance.SaveReport(vo);
        }
        public static void SaveRole(MRRoleVO vo)
        {
            MobileReportDO.Instance.SaveRole(vo);
        }
        public static void SaveCustomer(MRCustomerVO vo)
        {
            MobileReportDO.Instance.SaveCustomer(vo);
        }
        public static void SaveCategory(MRCategoryVO vo)
        {
            MobileReportDO.Instance.SaveCategory(vo);
        }
        /// <summary>
        /// The delete methods pass the whole value object, not just an Id, to the data object.
        /// </summary>
        public static void DeleteUser(MRUserVO vo)
        {
            MobileReportDO.Instance.DeleteUser(vo);
        }
        public static void DeleteReport(MRReportVO vo)
        {
            MobileReportDO.Instance.DeleteReport(vo);
        }
        public static void DeleteRole(MRRoleVO vo)
        {
            MobileReportDO.Instance.DeleteRole(vo);
        }
        public static void DeleteCustomer(MRCustomerVO vo)
        {
            MobileReportDO.Instance.DeleteCustomer(vo);
        }
        public static void DeleteCategory(MRCategoryVO vo)
        {
            MobileReportDO.Instance.DeleteCategory(vo);
        }
    }
}
