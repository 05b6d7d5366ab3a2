/*
 * Shared base for Spanish providers: each sales line has its date checked against the report file
 * before the common checks run, and institution and product ids are looked up by code alone
 * through SpanishCodeMapper.
 */
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using System;

namespace Welvolor.SalesDataProcessor.Providers.Providers.ES
{
    public abstract class BaseSpanishProvider : InputFileConverterProvider
    {
        protected BaseSpanishProvider()
        {
            ProcessAsReader = false;
        }

        public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
        {
            this.IsDateValid(fileInfo.ReportFile, row.Date);
            base.CheckLine(fileInfo, row);
        }

        /// <summary>
        /// Only the pharmacy's PlaceCode reaches the mapper. File type and date play no part, just
        /// as distributor, date and name are ignored for products below.
        /// </summary>
        protected override Guid? GetMappedInstitutionId(TypeOfFile fileType, PharmacyConversion pharmacy, DateTime date)
        {
            return SpanishCodeMapper.GetInstitutionId(pharmacy.PlaceCode);
        }

        protected override int? GetMappedProductId(Distributor distributor, DateTime date, string code, string name)
        {
            return SpanishCodeMapper.GetProductSalesId(code);
        }
    }
}
