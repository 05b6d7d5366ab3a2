/*
 * Returns the client table descriptions read by ClientTableDO, rethrowing any failure as
 * BusinessException. The lazily created singleton has a protected constructor, so only subclasses
 * can create further instances.
 */
using Welvolor.Dalnetix.AdminTool.DAL;
using Welvolor.Dalnetix.AdminTool.VO.DataImport;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataImport;

public class ClientTableBO
{
    protected static ClientTableBO _instance;
    public static ClientTableBO Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ClientTableBO();
            }
            return _instance;
        }
    }
    protected ClientTableBO()
    {
       
    }
    /// <summary>
    /// List info for each client_%post% client table in the database.
    /// </summary>
    /// <returns></returns>
    public List<ClientTableVO> ListClientTables()
    {
        try
        {
            // DataImportStaticLists caches this result until Reload or Reset replaces it.
            return ClientTableDO.Instance.List();
        }
        catch (Exception ex)
        {
            throw new BusinessException(ex.Message, ex);
        }
    }
}
