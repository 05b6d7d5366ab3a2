/*
 * Lists data check roles through a lazily created shared instance. Each role from the data check
 * business layer is converted into the admin tool's DataCheckRoleVO by DataCheckFactory, in the
 * order it was received. When RPEChanges is true, the whole list is then passed through
 * ApplyChangesToList from the base class.
 */
namespace Welvolor.Dalnetix.AdminTool.BLL.DataCheck;

using Welvolor.Dalnetix.AdminTool.VO.DataCheck;
using Factories;

public class DataCheckRoleBO : BaseBO
{
    private static DataCheckRoleBO _instance;

    private DataCheckRoleBO()
    {
    }


    public static DataCheckRoleBO Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DataCheckRoleBO();
            }

            return _instance;
        }
    }

    public List<DataCheckRoleVO> ListWithDetails(bool RPEChanges = false)
    {
        try
        {
            List<global::Dalnetix.WinClient.DataCheck.Value.DataCheckRoleVO> filters = global::Dalnetix.WinClient.DataCheck.Business.DataCheckRoleBO.ListWithDetails();

            List<DataCheckRoleVO> dataCheckRoleList = new List<DataCheckRoleVO>();

            foreach (global::Dalnetix.WinClient.DataCheck.Value.DataCheckRoleVO Dalnetix3SDataCheckRole in filters)
            {
                DataCheckRoleVO info = DataCheckFactory.CreateDataCheckRole(Dalnetix3SDataCheckRole);
                dataCheckRoleList.Add(info);
            }

            if (RPEChanges)
                dataCheckRoleList = ApplyChangesToList(dataCheckRoleList);


            return dataCheckRoleList;
        }
        catch (Exception e)
        {
            // Any failure, in the source listing, the conversion or the change step, is rethrown
            // as a BusinessException that keeps the original message and has the original
            // exception as its inner exception.
            throw new BusinessException(e.Message, e);
        }
    }
}
