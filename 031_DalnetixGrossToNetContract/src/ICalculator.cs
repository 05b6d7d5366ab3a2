/*
 * Declares the calculator contract: identity queries, change detection, full and partial
 * recalculation, summary filling, statistics and handling of unassessed discounts. Initialize and
 * AfterRecalc are separate hooks. IG2NService exposes the recalculation and unassessed-discount
 * methods with matching parameter types.
 */
using PRIVONOR.Core;
using Dalnetix.GrossToNet.Contract.Dto;
using Serilog.Events;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;

namespace Dalnetix.GrossToNet.Contract
{
    public interface ICalculator
    {
        string GetName();

        Guid? GetChainProfileId();

        Guid? GetDefaultInstitutionId();

        /// <summary>
        /// Returns a DateTime and passes the changed data back through the out DataSet, which
        /// implementations must assign on every normal return.
        /// </summary>
        DateTime GetChangedPeriod(out DataSet changedData);

        void CalculateGrossToNet(DateTime since, CancellationToken cancellationToken);

        /// <summary>
        /// LogOptions sets the Serilog Debug event level for this method. The method takes a
        /// discount and returns a G2NDiscountDto.
        /// </summary>
        [LogOptions(Level = LogEventLevel.Debug)]
        G2NDiscountDto FillSummaries(G2NDiscountDto discount, CancellationToken cancellationToken);

        decimal CalculatePartialGrossToNet(Guid discountId, DateTime? from, DateTime? to, CancellationToken cancellationToken);

        void Initialize();

        DataSet CreateStatistics(DateTime since);

        List<G2NDiscountDto> GetUnassessedDiscounts(DateTime validFrom, DateTime validTo);

        bool FinishUnassessedDiscounts(List<G2NDiscountDto> discounts);

        void AfterRecalc();
    }
}
