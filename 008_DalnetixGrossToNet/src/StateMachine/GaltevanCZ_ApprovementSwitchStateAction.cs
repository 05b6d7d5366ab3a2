/*
 * Sets a discount's approval state from the step named in m_params, then hands control to the base
 * SwitchStateAction. Each step checks the approval levels that come after it, in a fixed order:
 * ASM, then the BLUE, OTHERS, TRADE and BIOS lines. The helper checks write discount.State
 * themselves whenever they return true, so the order of the calls decides which state is left. A
 * line's products are found through ProductSearchService, using the org unit Id mapped to that
 * line, at the discount's ApplianceDate.
 */
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using Welvolor.StateMachine;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.Product.Service.Contract;
using Dalnetix.Product.Service.Contract.Dto;
using Spring.Transaction.Interceptor;

namespace Dalnetix.GrossToNet.StateMachine
{
    public class GaltevanCZ_ApprovementSwitchStateAction : SwitchStateAction
    {
        public IG2NService G2NService { get; set; }
        /// <summary>
        /// Supplies the promoted product groups for a line's org unit and date;
        /// RequiresBUMApprovement uses them to decide which discount items belong to that line.
        /// </summary>
        public IProductSearchService ProductSearchService { get; set; }

        /// <summary>
        /// Nazvy linek.
        /// Pomocna mapa mezi kodem linky a Id organizacni jednotky.
        /// </summary>
        public Dictionary<string, Guid> OrgUnitParameterMap = new Dictionary<string, Guid>
        {
            {"BLUE", new Guid("E085799B-50CA-4154-B78D-94378346DAB4")},
            {"OTHERS", new Guid("A985075A-5338-45AB-AEFF-E4522BF953E7")},
            {"TRADE", new Guid("766B3E26-1A0C-4EB0-9FE8-3D2B89015FB4")},
            {"BIOS", new Guid("1B812BF9-0911-486A-AF05-CF338529B662")}
        };

        /// <summary>
        /// Nazvy stavu.
        /// Pomocna mapa mezi kodem linky a schvalovacim stavem.
        /// </summary>
        public Dictionary<string, DramerexTypeDto> OrgUnitStateMap = new Dictionary<string, DramerexTypeDto>
        {
            {"BLUE", new DramerexTypeDto(new Guid("1094E077-9AFE-40DA-835C-7C6352AC335E"))},
            {"OTHERS", new DramerexTypeDto(new Guid("85BCF6CC-0F54-4CC3-BB42-BD3B95DF1A5D"))},
            {"TRADE", new DramerexTypeDto(new Guid("54B1B5BC-6B3E-48AA-8CE8-BC6009433F56"))},
            {"BIOS", new DramerexTypeDto(new Guid("D7FE7329-5DF7-407D-AF24-1CBF499EEC2F"))}
        };

        /// <summary>
        /// Schvalovaci stav ASM.
        /// </summary>
        private DramerexTypeDto ASM_State = new DramerexTypeDto(new Guid("3CF0017E-C3C7-442F-B492-65E709855D4C"));

        [Transaction]
        protected async override Task<IActionResult> InnerExecuteAsync(G2NProcess context, CancellationToken ct = default)
        {
            var discount = context.G2NDiscount;

            // m_params names the step being left. When it is null or empty, no check runs and
            // discount.State reaches the base action unchanged.
            if (!string.IsNullOrEmpty(m_params))
            {
                if (m_params == "KONCEPT")
                {
                    // && short-circuits, so the checks run left to right and stop at the first one
                    // that returns true. That check has already written its own state into
                    // discount.State. BIOS is tested without negation, so when every earlier check
                    // is false, the BIOS call decides alone whether its state is set.
                    if (!RequiresASMApprovement(discount)
                        && !RequiresBUMApprovement(discount, "BLUE")
                        && !RequiresBUMApprovement(discount, "OTHERS")
                        && !RequiresBUMApprovement(discount, "TRADE")
                        && RequiresBUMApprovement(discount, "BIOS"))
                    {


                    }

                }
                else if (m_params == "ASM")
                {
                    // Leaving ASM starts the chain at BLUE, so the ASM check is not repeated.
                    if (!RequiresBUMApprovement(discount, "BLUE")
                        && !RequiresBUMApprovement(discount, "OTHERS")
                        && !RequiresBUMApprovement(discount, "TRADE")
                        && RequiresBUMApprovement(discount, "BIOS"))
                    {

                    }

                }
                else if (m_params == "BLUE")
                {
                    if (!RequiresBUMApprovement(discount, "OTHERS")
                        && !RequiresBUMApprovement(discount, "TRADE")
                        && RequiresBUMApprovement(discount, "BIOS"))
                    {

                    }

                }
                else if (m_params == "OTHERS" || m_params == "OTHER")
                {
                    // "OTHER" and "OTHERS" both lead to the same check, which starts at TRADE.
                    if (!RequiresBUMApprovement(discount, "TRADE")
                        && RequiresBUMApprovement(discount, "BIOS"))
                    {

                    }

                }
                else if (m_params == "TRADE")
                {
                    // After TRADE only the BIOS line is left to check.
                    if (RequiresBUMApprovement(discount, "BIOS"))
                    {

                    }
                }

            }



            // The base switch runs with whatever state the checks above left on the discount.
            return await base.InnerExecuteAsync(context, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Pokud zadny bonus neprekracuje MaxBonus2 a nektery prekracuje MaxBonus1, pak se nastavi na stav schvalen na urovni ASM, ktery je <see cref="ASM_State"/>.
        /// </summary>
        /// <param name="discount">vstupni data k validaci</param>
        protected bool RequiresASMApprovement(G2NDiscountDto discount)
        {
            // The inner Any scans all items, so this is true when no item exceeds MaxBonus2 and at
            // least one item exceeds MaxBonus1. Example with MaxBonus1 10 and MaxBonus2 15:
            // bonuses 5 and 12 give true, while 5 and 20 give false. With no items, All is true
            // for an empty sequence, so the ASM state is set.
            if (discount.Items.All(x => x.FinancialBonus <= x.MaxBonus2_Calculated && discount.Items.Any(a => a.FinancialBonus > a.MaxBonus1_Calculated)))
            {
                discount.State = ASM_State;
                return true;
            }
            else
            {
                return false;
            }            
        }

        /// <summary>
        /// Pokud nektery produkt linky ma bonus nad MaxBonus2, pak se nastavi na stav schvalen na urovni BUM, kteremu patri vstupni line. Pokud linka neni v mape, vraci true.
        /// </summary>
        /// <param name="discount">vstupni data k validaci</param>
        /// <param name="line">linka</param>
        /// <returns>bonus vyssi? (true false)</returns>
        protected bool RequiresBUMApprovement(G2NDiscountDto discount, string line)
        {
            // Only keys of OrgUnitParameterMap are looked up.
            if (!OrgUnitParameterMap.ContainsKey(line))
            {
                return true;
            }

            var orgUnitLineId = OrgUnitParameterMap[line];
            // .Date drops the time part, so the lookup uses only the calendar day of
            // ApplianceDate.
            var productGroupList = ProductSearchService.PromotedProductGroupList(orgUnitLineId, discount.ApplianceDate.Date);

            // Flattens every group's items into the Ids of the products promoted for this line.
            var products = productGroupList.SelectMany(x => x.Items).Select(x => x.Product.Id);

            // Only items whose product is promoted for the line count. Example: with MaxBonus2 15,
            // a line item with bonus 16 gives true, while items of other lines are ignored
            // whatever their bonus.
            if (discount.Items.Where(x => products.Contains(x.Product.Id)).Any(x => x.FinancialBonus > x.MaxBonus2_Calculated))
            {
                // OrgUnitStateMap is indexed with a key checked only against OrgUnitParameterMap,
                // so both maps must hold the same keys or this throws KeyNotFoundException.
                discount.State = OrgUnitStateMap[line];
                return true;
            }
            else

            {
                return false;
            }
        }
    }
}
