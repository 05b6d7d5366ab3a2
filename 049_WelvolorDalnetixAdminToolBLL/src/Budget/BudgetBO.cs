/*
 * Builds the admin tool's lists of budgets, budget periods, budget assignments and entry
 * descriptions. Each method reads core-layer value objects and converts them with BudgetFactory.
 * When asked, it overlays RPE changes through ApplyChangesToList, which is inherited from BaseBO.
 * It then fills derived fields, such as cost center names and a period's primary currency. Callers
 * reach it through the lazily created Instance, and every method rethrows failures as
 * BusinessException with the original message and inner exception.
 */
using System.Linq;

using Welvolor.Dalnetix.AdminTool.BLL.Factories;
using Welvolor.Dalnetix.AdminTool.VO.Budget;
using TelsaVio.Core.Objects.Finance;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.ExpenseDiary;

namespace Welvolor.Dalnetix.AdminTool.BLL.Budget;
public class BudgetBO : BaseBO
{
    private static BudgetBO instance;
    public static BudgetBO Instance
    {
        get
        {
            // The instance is created on first access and reused afterwards, and the private
            // constructor stops other code from making more.
            if (instance == null)
            {
                instance = new BudgetBO();
            }
            return instance;
        }
    }
    private BudgetBO()
    {
    }
    public List<BudgetVO> ListBudgets(bool pApplyRPEData)
    {
        try
        {
            List<BudgetVO> voList = new List<BudgetVO>();
            //Listing BudgetVOs
            foreach (dalnetix.Core.Values.Budget.BudgetVO budgetVO in dalnetix.Core.Objects.Budget.BudgetBO.list(false))
            {
                voList.Add(BudgetFactory.CreateATBudgetVO(budgetVO));
            }

            //Applying RPE data
            if (pApplyRPEData)
            {
                // Cost center names are filled after this step, so they apply to whatever list the
                // overlay returns rather than only to the converted core items.
                voList = ApplyChangesToList<BudgetVO>(voList, null);
            }

            //Filling CostCenter names
            List<TelsaVio.Core.Values.Finance.CostCenterVO> costCenters = TelsaVio.Core.Objects.Finance.CostCenterBO.listAll();
            // The cost centers are loaded once, then looked up for every item of every budget.
            foreach (BudgetVO budgetVO in voList)
            {
                foreach (BudgetItemRelationVO rel in budgetVO.Items)
                {
                    // SingleOrDefault gives null when no cost center has the item's id. It throws
                    // when several share that id, and the exception reaches the caller as a
                    // BusinessException.
                    rel.CostCenterName = costCenters.Where(costCenter => costCenter.Id == rel.CostCenterId).Select(costCenter => costCenter.DisplayName).SingleOrDefault();
                }
            }

            return voList;
        }
        catch (Exception ex)
        {
            throw new BusinessException(ex.Message, ex);
        }

    }
    public List<BudgetPeriodVO> ListBudgetPeriods(bool pApplyRPEData)
    {
        try
        {
            List<BudgetPeriodVO> voList = [];

            //Listing BudgetPeriodVOs
            foreach (dalnetix.Core.Values.Budget.BudgetPeriodVO budgetPeriodVO in dalnetix.Core.Objects.Budget.BudgetBO.listPeriods())
            {
                BudgetPeriodVO periodVO = BudgetFactory.CreateATBudgetPeriodVO(budgetPeriodVO);
                // The currency is resolved for the period's DateValidFrom, and .Value requires
                // that date to be set.
                periodVO.PrimaryCurrencyCode = SalesData.SalesDataBO.Instance.GetPrimaryCurrency(periodVO.DateValidFrom.Value);
                voList.Add(periodVO);
            }

            //Applying RPE data
            if (pApplyRPEData)
            {
                voList = ApplyChangesToList<BudgetPeriodVO>(voList, null);
            }

            return voList;
        }
        catch (Exception ex)
        {
            throw new BusinessException(ex.Message, ex);
        }
    }
    /// <summary>
    /// The five optional ids are passed unchanged to the core listing call, which does the
    /// filtering.
    /// </summary>
    public List<BudgetAssignmentVO> ListBudgetAssignments(Guid? pBudgetId, Guid? pBudgetPeriodId, Guid? pUserId, Guid? pOrgUnitId, Guid? pUserTypeId, bool pApplyRPEData)
    {
        try
        {
            List<BudgetAssignmentVO> voList = [];

            //Listing BudgetAssignmentVOs
            foreach (dalnetix.Core.Values.Budget.BudgetAssignmentVO assignmentVO in dalnetix.Core.Objects.Budget.BudgetAssignmentBO.listForBudgetAndPeriodAndUserAndOrgUnit(pBudgetId, pBudgetPeriodId, pUserId, pOrgUnitId, pUserTypeId))
            {
                voList.Add(BudgetFactory.CreateATBudgetAssignmentVO(assignmentVO));
            }

            //Applying RPE data
            if (pApplyRPEData)
            {
                voList = ApplyChangesToList<BudgetAssignmentVO>(voList, null);
            }

            return voList;
        }
        catch (Exception ex)
        {
            throw new BusinessException(ex.Message, ex);
        }
    }
    public List<BudgetDescriptionVO> ListDescriptions()
    {
        try
        {
            List<BudgetDescriptionVO> voList = [];

            // Descriptions come from the expense diary EntryBO and, unlike the other lists, get no
            // RPE overlay.
            foreach (EntryDescriptionVO descriptionVO in EntryBO.getDescriptionsList())
            {
                voList.Add(BudgetFactory.CreateATBudgetDescriptionVO(descriptionVO));
            }

            return voList;
        }
        catch (Exception ex)
        {
            throw new BusinessException(ex.Message, ex);
        }
    }
}
