/*
 * Applies the free-piece split of SplitFreePieces only to orders whose FSM type id equals
 * FsmTypeId, passing every other order through unchanged.
 */
using System;
using System.Collections.Generic;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TOrder.Export.Custom.Middleware
{
    public class SplitFreePiecesForFsmType : SplitFreePieces
    {
        protected Guid FsmTypeId { get; set; }
        
        public override IEnumerable<TransferOrderDto> ListOrdersForExport(IEnumerable<TransferOrderDto> orders)
        {
            var result = new List<TransferOrderDto>();
            foreach (var o in orders)
            {
                if (o.FSMType.Id != FsmTypeId)
                {
                    result.Add(o);
                    continue;
                }
                // Each matching order goes through the base split on its own, so it may yield two
                // orders (child and original), one, or none when its distributor has no rabat
                // code.
                result.AddRange(base.ListOrdersForExport(new List<TransferOrderDto>{o}));
            }
            return result;
        }
    }
}
