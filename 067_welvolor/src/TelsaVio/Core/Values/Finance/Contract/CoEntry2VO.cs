/*
 * Extends a contract entry with two more double amounts, AmountSec and AmountProposedSec, and can
 * be built from an existing CoEntryVO by copying its values. Both extra amounts start at 0, and
 * they stay 0 after copying because the source entry has no such values.
 */
using System.Xml.Serialization;

using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.Finance;

namespace TelsaVio.Core.Values.Finance.Contract
{
    public class CoEntry2VO : CoEntryVO
    {
        private double _amountSec;
        private double _amountProposedSec;

        public CoEntry2VO() : base()
        {

        }

        /// <summary>
        /// Runs the base parameterless constructor first and then overwrites the state from the
        /// source entry, which must not be null.
        /// </summary>
        public CoEntry2VO(CoEntryVO entry)
        {
            Amount = entry.Amount;
            AmountDesc = entry.AmountDesc;
            AmountFor = entry.AmountFor;
            AmountProposed = entry.AmountProposed;
            BeTypeNumber = entry.BeTypeNumber;
            ContractId = entry.ContractId;
            CostCenter = entry.CostCenter;
            // The cost center code and number read and write through CostCenter, so they are only
            // copied when a cost center exists; with none they would throw a
            // NullReferenceException.
            if (entry.CostCenter != null)
            {
                CostCenterCompanyCode = entry.CostCenterCompanyCode;
                CostCenterNo = entry.CostCenterNo;
            }
            CreatedDate = entry.CreatedDate;
            CreatedUser = entry.CreatedUser;
            Currency = entry.Currency;
            DueDate = entry.DueDate;
            Flag = entry.Flag;
            ChangedDate = entry.ChangedDate;
            ChangedUser = entry.ChangedUser;
            Id = entry.Id;
            IsLoaded = entry.IsLoaded;
            MonitorDirty = entry.MonitorDirty;
            No = entry.No;
            Origin = entry.Origin;
            ValidFrom = entry.ValidFrom;
            ValidTo = entry.ValidTo;
        }
        

        public double AmountSec
        {
            get { return _amountSec; }
            set { this._amountSec = value; }
        }

        public double AmountProposedSec
        {
            get { return _amountProposedSec; }
            set { this._amountProposedSec = value; }
        }
    }
}
