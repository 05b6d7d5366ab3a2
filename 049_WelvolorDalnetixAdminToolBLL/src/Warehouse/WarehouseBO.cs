/*
 * Warehouse facade for the admin tool. Each list method fetches core warehouse records, converts
 * each one with WarehouseFactory into an admin-tool VO and, when asked, replaces the result with
 * what RequestObjectContainer.ApplyChangesToList returns. Any exception is rethrown as a
 * BusinessException that carries the original message and inner exception. Callers reach the class
 * through a lazily created Instance, and the protected constructor still allows subclasses.
 */
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.BLL.Factories;
using dalnetix.Core.Objects.Warehouse;
using dalnetix.Core.Values.Warehouse;
using VO = Welvolor.Dalnetix.AdminTool.VO;
using Dalnetix.EnumerationTables;
using Welvolor.Dalnetix.AdminTool.VO.Warehouse;
using dalnetix.Data.Sql.Warehouse;
using Welvolor.Dalnetix.AdminTool.RPE;

namespace Welvolor.Dalnetix.AdminTool.BLL.Warehouse
{
	public class WarehouseBO
	{

        private static WarehouseBO instance = null;

        public static WarehouseBO Instance
        {
            get
            {
                if (instance == null) { instance = new WarehouseBO(); }
                return instance;
            }
        }

        protected WarehouseBO() { }

        /// <summary>
        /// pGuid is passed as the owner, together with the date range, to the core transaction
        /// query, and the results are converted in the order that query returns them.
        /// </summary>
        public List<VO.Warehouse.WarehouseTransactionStatusVO> ListTransactions(Guid pGuid, DateTime pFromDate, DateTime pToDate, bool pApplyRPEData)
		{
			try
			{
                List<VO.Warehouse.WarehouseTransactionStatusVO> lResult = new List<VO.Warehouse.WarehouseTransactionStatusVO>();

                foreach (WarehouseTransactionVO transactionVO in WarehouseTransactionBO.ListByDateRangeAndOwner(pFromDate, pToDate, pGuid))
                {
                    VO.Warehouse.WarehouseTransactionStatusVO vo = WarehouseFactory.CreateWarehouseTransactionStatusVO(transactionVO);
                    lResult.Add(vo);
                }

                if (pApplyRPEData)
                {
                    // The returned list replaces the converted one, so callers see only what
                    // ApplyChangesToList returns.
                    lResult = RequestObjectContainer.ApplyChangesToList(lResult);
                }

                return lResult;
			}
			catch (Exception e)
			{
				throw new BusinessException(e.Message, e);
			}
		}

        /// <summary>
        /// Raktárdokumentum sablonok lekérdezése
        /// </summary>        
        public List<VO.Warehouse.WarehouseTemplateVO> ListTemplates(bool pApplyRPEData)
        {
            try
            {
                List<VO.Warehouse.WarehouseTemplateVO> lResult = new List<VO.Warehouse.WarehouseTemplateVO>();


                // The templates and their assignments are copied into lists so that each
                // template's Rights can be filled in before conversion.
                var lWPT = new List<WarehousePrintTemplateVO>(WarehouseTransactionBO.ListTemplates());
                var lWPTR = new List<WarehousePrintTemplateRightVO>(WarehouseTransactionBO.ListTemplateAssignments());

                // Each assignment is added to every template whose Id equals its TemplateId, and
                // an assignment with no matching template is dropped. The work grows as templates
                // times assignments, for example 20 templates and 300 assignments make 6,000
                // comparisons.
                foreach (var lSingleWPT in lWPT)
                {
                    foreach (var lSingleWPTR in lWPTR)
                    {
                        if (lSingleWPTR.TemplateId == lSingleWPT.Id)
                            lSingleWPT.Rights.Add(lSingleWPTR);

                    }
                }

                // Conversion happens after the Rights are attached, so the factory receives the
                // templates with their assignments.
                foreach (WarehousePrintTemplateVO printTemplateVO in lWPT)
                {
                    VO.Warehouse.WarehouseTemplateVO vo = WarehouseFactory.CreateWarehouseTemplateVO(printTemplateVO);
                    lResult.Add(vo);
                }
                if (pApplyRPEData)
                {
                    lResult = RequestObjectContainer.ApplyChangesToList(lResult);
                }
                return lResult;
            }
            catch (Exception e)
            {
                throw new BusinessException(e.Message, e);
            }
        }

        /// <summary>
        /// Unlike the other list methods, this one has no request-change option and returns the
        /// converted operations as they are.
        /// </summary>
        public List<WHOperationVO> ListWHOperations()
        {
            try
            {
                List<WHOperationVO> retVal = new List<WHOperationVO>();
                var tmpVal = WarehouseOperationBO.List();
                foreach (WarehouseOperationVO warehouseOperationVO in tmpVal)
                {
                    VO.Warehouse.WHOperationVO vo = WarehouseFactory.CreateWHOperationVO(warehouseOperationVO);
                    retVal.Add(vo);
                }

                return retVal;
            }
            catch (Exception e)
            {
                throw new BusinessException(e.Message, e);
            }
        }

        public List<VO.Warehouse.WarehouseDetailVO> ListWarehouses(bool pOnlyActive, bool pApplyRPEData, bool pOnlyAcitveUsers)
        {
            try
            {
                List<VO.Warehouse.WarehouseDetailVO> lResult = new List<VO.Warehouse.WarehouseDetailVO>();
                // The fully qualified name is needed because this class is also named WarehouseBO.
                // Both flags are passed straight through to the core listing.
                foreach (WarehouseVO warehouseVO in dalnetix.Core.Objects.Warehouse.WarehouseBO.listWarehousesAll(pOnlyActive, pOnlyAcitveUsers))
                {
                    VO.Warehouse.WarehouseDetailVO vo = WarehouseFactory.CreateWarehouseVO(warehouseVO);
                    lResult.Add(vo);
                }
                if (pApplyRPEData)
                {
                    lResult = RequestObjectContainer.ApplyChangesToList(lResult);
                }
                return lResult;
            }
            catch (Exception e)
            {
                throw new BusinessException(e.Message, e);
            }
        }
    }
}
