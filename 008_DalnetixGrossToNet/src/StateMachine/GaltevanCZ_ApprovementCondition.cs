using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.GrossToNet.Contract.ET;
using Dalnetix.Product.Service.Contract;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.StateMachine;
using Serilog;
using Spring.Expressions;
using Spring.Transaction.Interceptor;

namespace Dalnetix.GrossToNet.StateMachine
{
    /// <summary>
    /// The procedure of approving discounts is dependent on certain conditions. The process of approvement can run to end process state, approve state or to state that needs to be manually approved.
    /// </summary>
    public class GaltevanCZ_ApprovementCondition : DalnetixCondition<G2NProcess>
    {
        #region Dependencies

        public IProductSearchService ProductSearchService { get; set; }

        public Dictionary<string, Guid> OrgUnitParameterMap = new Dictionary<string, Guid>
        {
            { "BLUE", new Guid("E085799B-50CA-4154-B78D-94378346DAB4") },
            { "OTHERS", new Guid("A985075A-5338-45AB-AEFF-E4522BF953E7") },
            { "TRADE", new Guid("766B3E26-1A0C-4EB0-9FE8-3D2B89015FB4") },
            { "BIOS", new Guid("1B812BF9-0911-486A-AF05-CF338529B662") },
        };
        #endregion

        #region Class members

        private G2NDiscountDto discount { get; set; }
        
        [Transaction]
        protected override Task<bool> EvalAsync(G2NProcess context, CancellationToken ct = default)
        {
            // With no parameter configured, the condition always holds.
            if (!m_params.Any())
            {
                return Task.FromResult(true);
            }
            
            // The discount is stored on the instance for the expression methods, so one instance
            // is not safe to evaluate concurrently.
            discount = context.G2NDiscount;
            
            // The first parameter is an expression evaluated against this object. It can call
            // RequiresASMApprovement or RequiresBUMApprovement by name, which is why those methods
            // are protected and not private.
            return Task.FromResult(Convert.ToBoolean(ExpressionEvaluator.GetValue(this, m_params[0])!));
        }

        protected bool RequiresASMApprovement()
        {
            // Every item's bonus must lie in (MaxBonus1, MaxBonus2], for example 5 < bonus ≤ 10.
            // An empty item list yields true.
            return discount.Items.All(x => x.FinancialBonus <= x.MaxBonus2 && x.FinancialBonus > x.MaxBonus1);
        }

        protected bool RequiresBUMApprovement(string line)
        {
            // A line not present in the map always requires approval.
            if (!OrgUnitParameterMap.ContainsKey(line))
            {
                return true;
            }

            var participantList = OrgUnitParameterMap[line];
            var promotedProducts = ProductSearchService.PromotedProductGroupList(participantList, discount.ApplianceDate);
                     
            var products = promotedProducts.SelectMany(x => x.Items).Select(x => x.Product.Id);
            // True if any item in the line's promoted groups exceeds MaxBonus2. When none
            // of the discount's items are promoted, Any returns false.
            return discount.Items.Where(x => products.Contains(x.Product.Id)).Any(x => x.FinancialBonus > x.MaxBonus2);
        }
        #endregion
    }
}
