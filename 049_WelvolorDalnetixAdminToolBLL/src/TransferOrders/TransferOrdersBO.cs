/*
 * Serves the admin tool's transfer order screens: it reads stored templates, template items,
 * privileges, distributor links, sales discount links, instances and print templates through the
 * core business and data objects. TransferOrdersFactory turns each stored record into an
 * admin-side value object. When asked, it then lays pending request changes over the result
 * through RequestObjectContainer or the ApplyChanges helpers. Templates and their product, present
 * and discount lists are sorted by Sorder after any overlay, so pending order changes decide the
 * final order. Import is the only method that writes: it adds discount relations to templates and
 * hands each changed template to RequestBO. Most methods wrap failures in BusinessException,
 * keeping the original as the inner exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Welvolor.Dalnetix.AdminTool.BLL.Factories;
using Welvolor.Dalnetix.AdminTool.RPE;
using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.SalesData;
using Welvolor.Dalnetix.AdminTool.VO.TransferOrders;

using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.TransferOrders;

using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.TransferOrder;

using welvolor.dalnetix.Data.Sql.TransferOrders;

using TelsaVio.Core.Objects;
using SalesDiscountVO = Welvolor.Dalnetix.AdminTool.VO.SalesData.SalesDiscountVO;
using TOTemplatePrivilegeVO = welvolor.dalnetix.Core.Values.TransferOrder.TOTemplatePrivilegeVO;

namespace Welvolor.Dalnetix.AdminTool.BLL.TransferOrders
{
    /// <summary>
    /// Reached through the lazily built Instance, except ListTemplatesWithDetails, which is static
    /// and callable without it.
    /// </summary>
    public class TransferOrdersBO : BaseBO
    {
        /// <summary>
        /// Shared instance built on first read of Instance. It is protected so a subclass can
        /// supply its own.
        /// </summary>
        protected static TransferOrdersBO instance;
        /// <summary>
        /// Protected so callers go through Instance rather than building their own copies.
        /// </summary>
        protected TransferOrdersBO() { }

        public static TransferOrdersBO Instance
        {
            get
            {
                if (TransferOrdersBO.instance == null)
                {
                    TransferOrdersBO.instance = new TransferOrdersBO();
                }
                return TransferOrdersBO.instance;
            }
        }

        /// <summary>
        /// Returns templates without items, privileges or discounts, for lists where only header
        /// data is needed. Stored rows are filtered by the optional date range and FSM type,
        /// mapped, optionally overlaid with pending changes, then sorted.
        /// </summary>
        public List<TOTemplateVO> ListTemplates(bool pApplyRPEData, DateTime? pDateFrom, DateTime? pDateTo, Guid? pFsmTypeId)
        {
            try
            {
                List<welvolor.dalnetix.Core.Values.TransferOrder.TOtemplateVO> templates = new TOtemplateBO()
                                                .List(pDateFrom, pDateTo, pFsmTypeId);
                List<Welvolor.Dalnetix.AdminTool.VO.TransferOrders.TOTemplateVO> list = templates
                    .Select(TransferOrdersFactory.CreateTOTemplateVO)
                    .ToList();

                if (pApplyRPEData)
                {
                    list = RequestObjectContainer.ApplyChangesToList(list, null);
                }
                // List.Sort is not stable, so templates with equal Sorder values can come out in
                // any relative order.
                list.Sort((a, b) => (a.Sorder.CompareTo(b.Sorder)));
                return list;
            }
            catch (Exception e)
            {
                throw new BusinessException(e.Message, e);
            }
        }
        /// <summary>
        /// Builds fully detailed templates. Every detail source is loaded once for the date range
        /// and grouped by template id, so the loop below does dictionary lookups instead of one
        /// query per template.
        /// </summary>
        public static List<TOTemplateVO> ListTemplatesWithDetails(bool pApplyRPEData, DateTime? pDateFrom, DateTime? pDateTo, Guid? pFsmTypeId)
        {
            try
            {
                var templates = new TOtemplateBO().List(pDateFrom, pDateTo, pFsmTypeId);

                // prefetch lookup/type items etc.
                var types = new TypeBO<TOitemTypeVO>().List()
                    .ToDictionary(vo => vo.Id, vo => vo.TypeKey);

                // Starts empty, so any relations it ends up holding can only come from the
                // pending-request overlay. Stored discount links arrive separately through
                // discountsByTemplate.
                var discountRelations = new List<SalesDiscountTOTemplateRelationVO>();
                if (pApplyRPEData)
                {
                    discountRelations = RequestObjectContainer.ApplyChangesToList(discountRelations, null);
                }
                // Each pending relation becomes a relation object carrying only the discount id,
                // grouped under its template id.
                var discountRelationsByTemplate = discountRelations
                    .GroupBy(d => d.TOTemplateId)
                    .ToDictionary(d => d.Key, d => d.Select(a => new SalesDiscountTOTemplateRelVO { SalesDiscount = new SalesDiscountVO(a.SalesDiscountId) }).ToList());



                // prefetch per-template data
                var itemsByTemplate = TOitemBO.ListByDate(pDateFrom, pDateTo)
                    .GroupBy(i => i.TOtemplate.Id)
                    .ToDictionary(g => g.Key, g => g.ToList());
                var privilegesByTemplate = TOtemplatePrivilegeDO.Instance.ListByDate(pDateFrom, pDateTo)
                    .GroupBy(i => i.TemplateId)
                    .ToDictionary(g => g.Key, g => g.ToList());
                // Distributor links take no date arguments, so every link is loaded regardless of
                // the range.
                var distributorsByTemplate = DistributorTORelDO.Instance.ListWithDetails()
                    .GroupBy(i => i.TOTemplate.Id)
                    .ToDictionary(g => g.Key, g => g.ToList());
                var discountsByTemplate = SalesDiscountTORelBO.ListWithDetailsByDate(pDateFrom, pDateTo, null)
                    .GroupBy(r => r.TOTemplate.Id)
                    .ToDictionary(g => g.Key, g => g.ToList());

                var result = new List<Welvolor.Dalnetix.AdminTool.VO.TransferOrders.TOTemplateVO>();

                // A TryGetValue miss leaves the out variable null. Each miss is replaced with an
                // empty list, so the factory always receives a list.
                foreach (var t in templates)
                {
                    itemsByTemplate.TryGetValue(t.Id, out List<welvolor.dalnetix.Core.Values.TransferOrder.TOitemVO> items);
                    if (items == null) items = [];
                    privilegesByTemplate.TryGetValue(t.Id, out List<welvolor.dalnetix.Core.Values.TransferOrder.TOTemplatePrivilegeVO> privileges);
                    if (privileges == null) privileges = [];
                    distributorsByTemplate.TryGetValue(t.Id, out List<welvolor.dalnetix.Core.Values.TransferOrder.DistributorTORelVO> distributors);
                    if (distributors == null) distributors = [];
                    discountsByTemplate.TryGetValue(t.Id, out List<welvolor.dalnetix.Core.Values.TransferOrder.SalesDiscountTORelVO> discounts);
                    if (discounts == null) discounts = [];

                    var template = TransferOrdersFactory.CreateTOTemplateVO(t, items, types, privileges, discounts, distributors);

                    // Pending relations are attached after the factory has built the template, so
                    // they sit after the stored ones.
                    if (discountRelationsByTemplate.TryGetValue(t.Id, out List<SalesDiscountTOTemplateRelVO> rel))
                    {
                        template.SalesDiscountsRelations.AddRange(rel);
                    }

                    result.Add(template);
                }

                


                // This second overlay runs on the assembled templates, after the pending relations
                // were attached and before sorting.
                if (pApplyRPEData)
                {
                    result = RequestObjectContainer.ApplyChangesToList(result, null);
                }
                result.Sort((a, b) => (a.Sorder.CompareTo(b.Sorder)));
                foreach (var to in result)
                {
                    to.Products.Sort((a, b) => (a.Sorder.CompareTo(b.Sorder)));
                    to.Presents.Sort((a, b) => (a.Sorder.CompareTo(b.Sorder)));
                    to.Discounts.Sort((a, b) => (a.Sorder.CompareTo(b.Sorder)));
                }

                return result;
            }
            catch (Exception e)
            {
                throw new BusinessException(e.Message, e);
            }
        }
        /// <summary>
        /// Single-template version of ListTemplatesWithDetails. It returns null when Find reports
        /// no template with this id.
        /// </summary>
        public TOTemplateVO GetTemplate(bool pApplyRPEData, Guid templateId, DateTime? pDateFrom, DateTime? pDateTo)
        {
            try
            {
                TOtemplateVO to = new TOtemplateVO(templateId);
                TOtemplateBO toBO = new TOtemplateBO(to);
                if (toBO.Find() == false)
                {
                    //the TO was deleted
                    return null;
                }
                // Items are loaded for the whole date range and then narrowed to this template in
                // memory. Privileges and distributors are handled the same way, while discounts
                // are filtered by passing templateId to the query.
                List<TOitemVO> items = TOitemBO.ListByDate(pDateFrom, pDateTo)
                    .Where(i => i.TOtemplate.Id == templateId)
                    .ToList();
                Dictionary<Guid, string> types = new TypeBO<TOitemTypeVO>().List()
                   .ToDictionary(vo => vo.Id, vo => vo.TypeKey);

                List<TOTemplatePrivilegeVO> privileges = TOtemplatePrivilegeDO.Instance.ListByDate(pDateFrom, pDateTo)
                    .Where(i => i.TemplateId == templateId)
                    .ToList();

                List<SalesDiscountTORelVO> discounts = SalesDiscountTORelBO.ListWithDetailsByDate(pDateFrom, pDateTo, templateId);

                List<DistributorTORelVO> distributors = DistributorTORelDO.Instance.ListWithDetails()
                    .Where(i => i.TOTemplate.Id == templateId)
                    .ToList();



                // As in ListTemplatesWithDetails, this list starts empty, so only pending-request
                // relations can appear in it.
                List<SalesDiscountTOTemplateRelationVO> relations = new List<SalesDiscountTOTemplateRelationVO>();
                if (pApplyRPEData)
                {
                    relations = RequestObjectContainer.ApplyChangesToList(relations, null);
                }

                Welvolor.Dalnetix.AdminTool.VO.TransferOrders.TOTemplateVO template = TransferOrdersFactory.CreateTOTemplateVO(to, items, types
                    , privileges, discounts, distributors);
                // Only relations pointing at this template are attached, each carrying just the
                // discount id.
                foreach (SalesDiscountTOTemplateRelationVO rel in relations)
                {
                    if (rel.TOTemplateId == template.Id)
                    {
                        SalesDiscountTOTemplateRelVO rv = new SalesDiscountTOTemplateRelVO
                        {
                            SalesDiscount = new SalesDiscountVO(rel.SalesDiscountId)
                        };
                        template.SalesDiscountsRelations.Add(rv);
                    }
                }
                // The overlay runs after the pending relations are attached, so the template it
                // receives already includes them.
                if (pApplyRPEData)
                {
                    template = RequestObjectContainer.ApplyChangesToItem(template);
                }

                template.Products.Sort((a, b) => (a.Sorder.CompareTo(b.Sorder)));
                template.Presents.Sort((a, b) => (a.Sorder.CompareTo(b.Sorder)));
                template.Discounts.Sort((a, b) => (a.Sorder.CompareTo(b.Sorder)));

                return template;
            }
            catch (Exception e)
            {
                throw new BusinessException(e.Message, e);
            }
        }

        /// <summary>
        /// Lists templates linked to one sales discount. Each stored match gets a relation built
        /// from its SalesDiscountRelationId. With RPE on, templates linked only by a pending
        /// relation are added too. Example: stored links to A and B plus pending links to A and C
        /// give A, B, then a detailed C; the pending link to A adds nothing because A is already
        /// present.
        /// </summary>
        public List<TOTemplateVO> ListTemplates(bool pApplyRPEData, Guid salesDiscount, DateTime? pDateFrom, DateTime? pDateTo, Guid? pFsmTypeId)
        {
            try
            {
                List<welvolor.dalnetix.Core.Values.TransferOrder.TOtemplateVO> templates = new TOtemplateBO().List(salesDiscount, pDateFrom, pDateTo, pFsmTypeId);
                List<Welvolor.Dalnetix.AdminTool.VO.TransferOrders.TOTemplateVO> list = [];
                //Add a relation for the provided sales discount
                foreach (welvolor.dalnetix.Core.Values.TransferOrder.TOtemplateVO to in templates)
                {
                    TOTemplateVO to2 = TransferOrdersFactory.CreateTOTemplateVO(to);
                    to2.SalesDiscountsRelations.Add(new SalesDiscountTOTemplateRelVO(to.SalesDiscountRelationId));
                    list.Add(to2);
                }

                //Add the new templates for the product groups added to the specific discount
                List<SalesDiscountTOTemplateRelationVO> relations = new List<SalesDiscountTOTemplateRelationVO>();
                if (pApplyRPEData)
                {
                    relations = RequestObjectContainer.ApplyChangesToList(relations, null);
                }
                // Relations can be non-empty only when pApplyRPEData is true, so this branch never
                // runs without the overlay.
                if (relations.Count > 0)
                {
                    // Passing true matches the branch condition. Passing null for the FSM type
                    // means templates of any type can be added, whatever pFsmTypeId was.
                    List<Welvolor.Dalnetix.AdminTool.VO.TransferOrders.TOTemplateVO> all = ListTemplatesWithDetails(true, pDateFrom, pDateTo, null);
                    foreach (SalesDiscountTOTemplateRelationVO rel in relations)
                    {
                        if (rel.SalesDiscountId != salesDiscount)
                        {
                            continue;
                        }
                        foreach (Welvolor.Dalnetix.AdminTool.VO.TransferOrders.TOTemplateVO to3 in all)
                        {
                            // A template is added only if it is absent from the stored result, is
                            // the relation's target, and has not already been added. The last
                            // check stops two pending relations to the same template from adding
                            // it twice.
                            if (templates.Find(x => x.Id == to3.Id) == null
                                && rel.TOTemplate.Id == to3.Id
                                && list.Find(x => x.Id == to3.Id) == null)
                            {
                                list.Add(to3);
                            }
                        }
                    }
                }

                return list;
            }
            catch (Exception e)
            {
                throw new BusinessException(e.Message, e);
            }
        }
        /// <summary>
        /// Maps every stored discount-to-template relation. When applyRpe is set, both the
        /// ApplyChanges extension and RequestObjectContainer.ApplyChangesToList are run. Exceptions
        /// here reach the caller unwrapped.
        /// </summary>
        public List<SalesDiscountTOTemplateRelationVO> ListRelation(bool applyRpe)
        {
            var relations = SalesDiscountTORelBO.ListRelation()
                .Select(TransferOrdersFactory.CreateSalesDiscountTORelationVO)
                .ApplyChanges(applyRpe)
                .ToList();

            if (applyRpe)
            {
                relations = RequestObjectContainer.ApplyChangesToList(relations, null);
            }

            return relations;
        }
        /// <summary>
        /// Lists every template with no date or FSM filter. Unlike the other listing methods, it
        /// does not sort by Sorder.
        /// </summary>
        public List<TOTemplateVO> ListTemplateCmbValues(bool applyRpe)
        {
            try
            {
                return new TOtemplateBO().List(null, null, null)
                                  .Select(TransferOrdersFactory.CreateTOTemplateVO)
                                  .ApplyChanges(applyRpe)
                                  .ToList();
            }
            catch (Exception e)
            {
                throw new BusinessException(e.Message, e);
            }
        }


        /// <summary>
        /// Loads the instances in a state, each with its values. The stored instances are not
        /// filtered by pTemplates; the template list is used only in the predicate handed to
        /// ApplyChangesToList, together with the state check. A null pTemplates throws once that
        /// predicate is called.
        /// </summary>
        public List<TOInstanceVO> ListInstances(Guid pStateId, List<Guid> pTemplates)
        {
            try
            {
                List<TOInstanceVO> list = [];
                foreach (welvolor.dalnetix.Core.Values.TransferOrder.TOtemplateInstanceVO to in TOtemplateInstanceBO.ListForState(pStateId))
                {
                    TOInstanceVO i = TransferOrdersFactory.CreateTOInstanceVO(to);
                    // Values are queried once per instance, so the number of calls grows with the
                    // number of instances in the state.
                    foreach (welvolor.dalnetix.Core.Values.TransferOrder.TOValueVO val in TOValueBO.ListForInstance(to.Id))
                    {
                        i.Values.Add(TransferOrdersFactory.CreateTOValueVO(val));
                    }
                    list.Add(i);
                }
                list = ApplyChangesToList(list, (i) =>
                {
                    return (i.StateId == pStateId && pTemplates.Contains(i.TemplateId));
                });
                return list;
            }
            catch (Exception e)
            {
                throw new BusinessException(e.Message, e);
            }
        }

        /// <summary>
        /// Validity for the from–to period is checked on the stored values. ApplyChanges runs only
        /// on the print templates that pass that check.
        /// </summary>
        public List<Welvolor.Dalnetix.AdminTool.VO.TransferOrders.TOPrintTemplateVO> ListToPrintTemplates(bool applyRpe, DateTime from, DateTime to)
        {
            try
            {
                return welvolor.dalnetix.Core.Objects.BaseBO<welvolor.dalnetix.Core.Values.TransferOrders.TOPrintTemplateVO, welvolor.dalnetix.Data.Sql.TransferOrder.TOPrintTemplateDO>.List()
                                        .Select(TransferOrdersFactory.CreateTOPrintTemplateVO)
                                        .Where((pt) => (pt.IsValid(from, to)))
                                        .ApplyChanges(applyRpe)
                                        .ToList();
            }
            catch (Exception e)
            {
                throw new BusinessException(e.Message, e);
            }
        }

        /// <summary>
        /// Imports the discounts on templates applying the sales discount on templates whose products are assigned to the sales discount product group
        /// </summary>
        /// <param name="templates"></param>
        /// <param name="discounts"></param>
        /// <returns></returns>
        public TOImportMessageVO Import(List<TOTemplateVO> templates, List<SalesDiscountVO> discounts)
        {
            // Templates that a pending request is already managing are skipped and reported in
            // LockedTemplates. Added counts the new relations across all templates. Example: three
            // templates, one of them locked, the other two gaining two and one relations, give
            // Added = 3 and one locked entry. The passed-in template objects are changed in place.
            TOImportMessageVO to = new();
            int count = 0;
            // Assignments are loaded once and reused for every template and discount pairing.
            var productAssignments = ProductAssignmentBO.list();
            foreach (TOTemplateVO template in templates)
            {
                if (RequestBO.Instance.GetObjectEditInfo(template.GetType(), template.Id).ManagedInRequest)
                {
                    to.LockedTemplates.Add(template);
                    continue;
                }
                bool isChanged = false;
                // Snapshot taken before any relation is added, so UpdateObject receives both the
                // prior state and the changed template.
                var oldTo = template.Clone(true) as TOTemplateVO;
                foreach (var discount in discounts)
                {
                    // A discount already related to the template is skipped. Because new relations
                    // go into the same list, a discount listed twice in discounts is added only
                    // once.
                    if (template.SalesDiscountsRelations.Find(x => x.SalesDiscount.Id == discount.Id) == null)
                    {
                        // A discount without a product group is never linked. Otherwise one
                        // template product assigned to that group is enough to link it.
                        if (discount.ProductGroupId != null
                                        && template.Products.Any((x) =>
                                                productAssignments.Any(i => i.Product.Id == x.ProductId && i.Group.Id == discount.ProductGroupId.Value)
                                        ))
                        {
                            template.SalesDiscountsRelations.Add(new SalesDiscountTOTemplateRelVO()
                            {
                                TOTemplate = new TOTemplateVO(template.Id),
                                SalesDiscount = discount
                            });
                            count++;
                            isChanged = true;
                        }
                    }
                }
                // Templates that gained no relation are not sent to RequestBO.
                if (isChanged)
                {
                    RequestBO.Instance.UpdateObject(oldTo, template);
                }
            }
            to.Added = count;
            return to;
        }

        /// <summary>
        /// Searches instances by transfer order number or instance name. Unlike ListInstances, it
        /// does not load their values.
        /// </summary>
        public List<TOInstanceVO> ListInstancesByTONumberAndInstName(string searchParam)
        {
            try
            {
                List<Welvolor.Dalnetix.AdminTool.VO.TransferOrders.TOInstanceVO> list = [];
                foreach (welvolor.dalnetix.Core.Values.TransferOrder.TOtemplateInstanceVO instanceVo in TOtemplateInstanceBO.
                    ListForTONumberORInstName(searchParam))
                {
                    TOInstanceVO c = TransferOrdersFactory.CreateTOInstanceVO(instanceVo);
                    list.Add(c);
                }
                return list;
            }
            catch (Exception e)
            {
                // The exception is written to the console and rethrown with its original stack,
                // without wrapping it in BusinessException.
                Console.WriteLine(e);
                throw;
            }
        }
    }
}
