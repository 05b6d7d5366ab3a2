using System;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TransferOrder.Common.Validators;
using Dalnetix.TOrder.Service.Dto.Helper;

namespace Dalnetix.TOrder.Service.Helper
{
    /// <summary>
    /// Třída poskytující původní objednávku, pokud je objednávka
    /// původní objednávkou pro některou z ostávajících objednávek, jinak null.
    /// </summary>
    public class OriginalOrderProvider : IOriginalOrderProvider
    {
        protected IToInstanceDao ToInstanceDao
        {
            get;
            set;
        }
        #region IOriginalOrderProvider Members

        /// <summary>
        /// Metoda vrací objednávku uloženou v databázi, pokud tato objednávka je
        /// původní pro některou z aktuálních objednávek. V ostatních případech null.
        /// </summary>
        public TransferOrderDto GetOriginalOrder(Guid orderId)
        {
            // Does not check that the order is an original of another order; an unknown id
            // returns null.
            var entity = ToInstanceDao.Find(orderId);
            if (entity == null)
            {
                return null;
            }
            TransferOrderDto rv = entity.CreateDto();
            rv.Template = entity.ToTemplate.CreateDto();
            return rv;
        }

        #endregion
    }
}
