/*
 * Lists import batch histories and the request histories of one batch by delegating to the DAL
 * singletons BatchHistoryDO and RequestHistoryDO. Any failure is rethrown as BusinessException.
 */
using Welvolor.Dalnetix.AdminTool.DAL;
using Welvolor.Dalnetix.AdminTool.VO;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataImport;

/// <summary>
/// Instance is created lazily on first use, but no constructor is declared, so other code can still
/// create separate instances.
/// </summary>
public class BatchHistoryBO
{
    private static BatchHistoryBO instance;
    public static BatchHistoryBO Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new BatchHistoryBO();
            }
            return instance;
        }
    }
    public List<BatchHistoryVO> ListBatches()
    {
        try
        {
            return BatchHistoryDO.Instance.ListForCountry();
        }
        catch(Exception ex)
        {
            throw new BusinessException(ex.Message, ex);
        }
    }
    public List<RequestHistoryVO> ListRequestsForBatch(int pBatchId)
    {
        try
        {
            // The batch id is passed straight to the data object, which selects the requests
            // belonging to that batch.
            return RequestHistoryDO.Instance.ListForBatchHistory(pBatchId);
        }
        catch (Exception ex)
        {
            throw new BusinessException(ex.Message, ex);
        }
    }
}
