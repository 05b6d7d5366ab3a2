/*
 * Stock-info message addressed by distributor, institution or distributor-institution code, with a
 * Stocks list and a NoCache flag.
 */
using PRIVONOR.Core.Messaging;
using System;
using System.Collections.Generic;

namespace Dalnetix.TOrder.Service.Contract.Dto
{

    public class StockRequestMessage : BasicMessage
    {

        /// <summary>
        /// Topic always reads "stock.info"; the setter discards any value, so assignments have no
        /// effect.
        /// </summary>
        public override string Topic
        {
            get
            {
                return "stock.info";
            }

            set
            {
                // fake, assume its default value
            }
        }

        public Guid? DistributorId { get; set; }
        public Guid? InstitutionId { get; set; }
        public String DistributorInstitutionCode { get; set; }
        public List<StockInfoDto> Stocks { get; set; }
        public bool NoCache { get; set; }

    }
}
