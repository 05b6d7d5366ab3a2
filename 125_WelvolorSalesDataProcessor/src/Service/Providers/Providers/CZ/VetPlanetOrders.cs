/*
 * Produces sales rows from orders already stored in the database instead of from the downloaded
 * file. ReadSales first runs one SQL batch over the report file's sale-date range, for a fixed
 * distributor id and order state id. It registers missing customer codes, numbers institutions
 * that lack a VDL value, writes T9003_SRVRBESYNCTS rows and adds missing product conversions. It
 * then selects the order lines for the same range and yields one SalesInputRow per line. Because
 * the method is an iterator, nothing runs until the sequence is enumerated, and each new
 * enumeration runs the batch again.
 */
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Providers.Providers;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using TelsaVio.Data.Sql;
using System;
using System.Collections.Generic;
using System.Data;

namespace Welvolor.SalesDataProcessor.Service.Providers.Providers.CZ
{
    public class VetPlanetOrders : InputFileConverterProvider
    {
        public VetPlanetOrders()
        {
            ProcessAsReader = false;
        }

        public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
        {
            // The cast throws InvalidCastException unless the report file is a
            // ReportFileNoContent; its DateOfSale and LastDateOfSale bound both queries
            // inclusively against order dates with the time cut off.
            var reportFile = (ReportFileNoContent)fileInfo.ReportFile;
            // New customer codes and renumbered institutions are collected in @upd so that
            // T9003_SRVRBESYNCTS rows can be updated or added for just those records. A code is
            // added only for an institution with no approved code for this distributor, and it
            // uses the institution id as customer code. VDL numbers continue from the current
            // maximum in id order: a maximum of 500 and three unnumbered institutions give 501,
            // 502 and 503. Product conversions for distributor 2 are added unless one with the
            // same product, code and name already exists.
            SqlHelper.ExecuteNonQuery(@"declare @upd table (Id uniqueidentifier not null, BeType int not null)
insert T5011_DISTRIB_INST_CODE (ID_5010_DISTRIBUTOR, ID_0012_INSTITUTION, CUSTOMER_CODE_5011, ADDUSER_5011, CHANGEUSER_5011, CUSTOMER_NAME_5011,
                                CUSTOMER_STREET_5011, CUSTOMER_CITY_5011, CUSTOMER_ZIP_5011, CUSTOMER_ICO_5011, APPROVED_5011, APPROVEDBY_5011)
output inserted.ID_5011, 5011 into @upd
select distinct '13B68952-8A70-4458-95A4-198CDFB4FD46', ins.ID_0012, ins.ID_0012, 'sdp_import', 'sdp_import', ins.NAME_0012, ins.ADDLINE1_0013,
       ins.CITY_0013, ins.ZIP_0013, ins.ICO_0012, 1, 'sdp_import'
from vw_T0651_TOINSTANCE i
join vw_T0012_INSTITUTION_with_details ins on ins.ID_0012 = i.ID_0012_INSTITUTION
where i.ID_5010_DISTRIBUTOR = '13B68952-8A70-4458-95A4-198CDFB4FD46'
    and i.ID_0023_STATE = 'C3DC6952-321E-4E3B-B3C6-00FBAC903D26'
    and cast(i.DATE_0651 as date) between @from and @to
    and not exists(select 1 from vw_T5011_DISTRIB_INST_CODE where ID_0012_INSTITUTION = ins.ID_0012 and ID_5010_DISTRIBUTOR = '13B68952-8A70-4458-95A4-198CDFB4FD46' and APPROVED_5011 = 1)

declare @maxVdl int
select @maxVdl = max(VDL_0012) from T0012_INSTITUTION

update T0012_INSTITUTION
set CHANGEDATE_0012 = current_timestamp, CHANGEUSER_0012 = 'sdp_import',
    VDL_0012 = @maxVdl + rowno
output inserted.ID_0012, 12 into @upd
from (
     select ins.ID_0012, row_number() over (order by ins.ID_0012) rowno
     from vw_T0651_TOINSTANCE i
     join T0012_INSTITUTION ins on ins.ID_0012 = i.ID_0012_INSTITUTION
     where i.ID_5010_DISTRIBUTOR = '13B68952-8A70-4458-95A4-198CDFB4FD46'
       and i.ID_0023_STATE = 'C3DC6952-321E-4E3B-B3C6-00FBAC903D26'
       and cast(i.DATE_0651 as date) between @from and @to
       and ins.VDL_0012 is null
     group by ins.ID_0012
 ) b
where b.ID_0012 = T0012_INSTITUTION.ID_0012

update T9003_SRVRBESYNCTS
set LASTCHANGE_9003 = current_timestamp, CHANGEUSER_9003 = 'sdp_import'
from @upd
where ID_0001_BE = Id and BeType = 12

insert T9003_SRVRBESYNCTS (ID_0001_BE, ID_0002_BETYPE, LASTCHANGE_9003, CHANGEUSER_9003)
select Id, 5011, current_timestamp, 'sdp_import'
from @upd
where BeType = 5011;

insert ProductConversion (DistributorId, Name, Code, ModifiedActor, ProductDalnetixId)
select distinct 2, p.NAME_0600, p.ID_0600, 'sdp_import', p.ID_5000_PRODUCT
from vw_T0651_TOINSTANCE i
join vw_T0653_TOVALUE v on v.ID_0651_TOINSTANCE = i.ID_0651
join vw_T0600_PRODUCT p on p.ID_0600 = v.ID_0600_PRODUCT
where i.ID_5010_DISTRIBUTOR = '13B68952-8A70-4458-95A4-198CDFB4FD46'
    and i.ID_0023_STATE = 'C3DC6952-321E-4E3B-B3C6-00FBAC903D26'
    and cast(i.DATE_0651 as date) between @from and @to
    and not exists(select 1 from ProductConversion c where c.ProductDalnetixId = p.ID_5000_PRODUCT and c.DistributorId = 2 and c.Code = cast(p.ID_0600 as char(36)) and c.Name = p.NAME_0600)",
            new[]
            {
                SqlHelper.createSqlParameter("@from", SqlDbType.Date, reportFile.DateOfSale),
                SqlHelper.createSqlParameter("@to", SqlDbType.Date, reportFile.LastDateOfSale)
            }, CommandType.Text, 300);

            // Selects the same orders as the batch, one row per order line with institution and
            // product details. The quantity is cast to int in SQL so GetInt32 can read it. The
            // reader stays open until enumeration ends or the enumerator is disposed.
            using var reader = SqlHelper.ExecuteReader(
@"select cast(i.DATE_0651 as date) as DATE_0651, ins.ID_0012, ins.NAME_0012, ins.ADDLINE1_0013, ins.CITY_0013,
    ins.ZIP_0013, ins.ICO_0012, p.ID_0600, p.NAME_0600, cast(v.VALUE_0653 as int) as VALUE_0653, v.PRICE_0653
from vw_T0651_TOINSTANCE i
join vw_T0012_INSTITUTION_with_details ins on ins.ID_0012 = i.ID_0012_INSTITUTION
join vw_T0653_TOVALUE v on v.ID_0651_TOINSTANCE = i.ID_0651
join vw_T0600_PRODUCT p on p.ID_0600 = v.ID_0600_PRODUCT
where i.ID_5010_DISTRIBUTOR = '13B68952-8A70-4458-95A4-198CDFB4FD46'
    and i.ID_0023_STATE = 'C3DC6952-321E-4E3B-B3C6-00FBAC903D26'
    and cast(i.DATE_0651 as date) between @from and @to",
                new[]
                {
                    SqlHelper.createSqlParameter("@from", SqlDbType.Date, reportFile.DateOfSale),
                    SqlHelper.createSqlParameter("@to", SqlDbType.Date, reportFile.LastDateOfSale)
                }, CommandType.Text, 300, CommandBehavior.Default);

            while (reader.Read())
            {
                var parsed = new SalesInputRow();
                parsed.Date = reader.GetDateTime(reader.GetOrdinal("DATE_0651"));
                parsed.Quantity = reader.GetInt32(reader.GetOrdinal("VALUE_0653"));
                parsed.Price = reader.GetDecimal(reader.GetOrdinal("PRICE_0653"));
                // Guid.ToString gives lowercase hyphenated text, and the product code keeps that
                // form, whereas the place code below is uppercased.
                parsed.ProductCode = reader.GetGuid(reader.GetOrdinal("ID_0600")).ToString();
                parsed.ProductName = reader.GetString(reader.GetOrdinal("NAME_0600"));
                // GetString throws on a database NULL, so name, street and city must be present;
                // ZIP and ICO are read through GetValue and do not throw on NULL.
                parsed.Pharmacy.PlaceName = reader.GetString(reader.GetOrdinal("NAME_0012"));
                parsed.Pharmacy.PlaceCode = reader.GetGuid(reader.GetOrdinal("ID_0012")).ToString().ToUpperInvariant();
                parsed.Pharmacy.PlaceAddress = reader.GetString(reader.GetOrdinal("ADDLINE1_0013"));
                parsed.Pharmacy.PlaceCity = reader.GetString(reader.GetOrdinal("CITY_0013"));
                parsed.Pharmacy.PlacePostalCode = reader.GetValue(reader.GetOrdinal("ZIP_0013"))?.ToString();
                parsed.Pharmacy.PlaceIco = reader.GetValue(reader.GetOrdinal("ICO_0012"))?.ToString();
                yield return parsed;
            }
        }
    }
}
