/*
 * Builds an order number from the literal prefix ELZ, the current local time as ddMMyyyyHHmmss,
 * and the Idno2 of the institution looked up by id, which is empty when no id is given.
 */
using Dalnetix.Common.Service.Contract;
using Dalnetix.TOrder.Service.Contract;
using System;

namespace Dalnetix.TransferOrder.Common
{
    public class ZalrolinBXCalculator : BaseCalculator, IOrderNumbering
    {
        public IInstitutionSearchService InstitutionSearchService { get; set; }

        public string GetOrderNumber(Guid? instid)
        {
            var inst = instid.HasValue ? InstitutionSearchService.Search(instid.Value) : null;
            return string.Format("ELZ{0}{1}", DateTime.Now.ToString("ddMMyyyyHHmmss"), inst?.Idno2);
        }
    }
}
