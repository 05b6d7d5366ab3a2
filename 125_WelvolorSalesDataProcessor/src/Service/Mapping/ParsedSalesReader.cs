/*
 * Presents a sequence of ParsedSales as a data reader with 25 columns; the base reader walks the
 * list and asks GetValue for each column of the current record by ordinal.
 */
using Welvolor.SalesDataProcessor.Domain;
using Dalnetix.Core.Dao;
using System;
using System.Collections.Generic;

namespace Welvolor.SalesDataProcessor.Service.Mapping
{
    public class ParsedSalesReader : EnumerableDbDataReader<ParsedSales>
    {
        public ParsedSalesReader(IEnumerable<ParsedSales> list) : base(list)
        {
        }

        /// <summary>
        /// Must stay equal to the number of switch arms in GetValue, ordinals 0 to 24, so a new
        /// column needs both changed.
        /// </summary>
        public override int FieldCount => 25;

        protected override object GetValue(ParsedSales record, int ordinal)
        {
            // Ordinal 0 always yields null. ReportFile is read without a null check, so a record
            // without one throws here, while a missing DistributorBranch, TempInstitution or
            // TempProduct gives null; any ordinal outside 0 to 24 throws
            // ArgumentOutOfRangeException.
            return ordinal switch
            {
                0 => null,
                1 => record.ReportFile.Id,
                2 => record.PharmacyVdl,
                3 => record.Units,
                4 => record.Date,
                5 => record.Price,
                6 => record.DalnetixProductId,
                7 => record.Discount,
                8 => record.DistributorBranch?.Id,
                9 => record.PlaceCode,
                10 => record.ProductCode,
                11 => record.Info1,
                12 => record.Info2,
                13 => record.Info3,
                14 => record.Info4,
                15 => record.Info5,
                16 => record.TempInstitution?.Id,
                17 => record.TempProduct?.Id,
                18 => record.Batch,
                19 => record.ExpiryDate,
                20 => record.Info6,
                21 => record.Info7,
                22 => record.Info8,
                23 => record.Info9,
                24 => record.Ico,
                _ => throw new ArgumentOutOfRangeException(nameof(ordinal), ordinal, "Field index out of range")
            };
        }
    }
}
