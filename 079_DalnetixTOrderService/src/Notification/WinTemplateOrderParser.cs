/*
 * Fills a stored print template with one order's data and returns the produced document bytes.
 * PrintOrder loads the template by id, BuildForReplacement maps placeholder keys to institution,
 * date, number and geo unit values plus a grid of item rows, and ExportService merges them under
 * the current user's login.
 */
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Core.Dao;
using Dalnetix.EnumerationTables;
using Dalnetix.Security.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.Tools.Service.Contract;
using Dalnetix.Templates.Domain;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Dalnetix.TOrder.Service.Notification
{
    public class WinTemplateOrderParser
    {
        public IDao<TemplateStore> TemplateStoreDao
        {
            get;
            set;
        }
        public IExportService ExportService
        {
            get;
            set;
        }
        public ISecurityService SecurityService
        {
            get;
            set;
        }

        public byte[] PrintOrder(TransferOrderDto order, Guid printTemplateId)
        {
            var _store = TemplateStoreDao.Find(printTemplateId);
            // An unknown template id yields null instead of an exception, so callers must check
            // the result.
            if (_store == null)
            {
                return null;
            }

            var dictReplace = BuildForReplacement(order);

            return ExportService.FillTemplate(_store.Data, true, dictReplace, false, SecurityService.CurrentUser.Login, null, true);
        }

        /// <summary>
        /// Order.Institution and its Address must be non-null, and so must Address.GeoUnit unless
        /// the bill-to institution equals the institution; otherwise a NullReferenceException is
        /// thrown.
        /// </summary>
        private static Dictionary<string, object> BuildForReplacement(TransferOrderDto order)
        {
            var dict = new Dictionary<string, object>
            {
                { "[CLIENTE]", order.Institution.Name},
                { "[DIRECCION]", order.Institution.Address.Line1},
                { "[TELEFONO]", order.Institution.Address.PhoneWork1},
                { "[POBLACION]", order.Institution.Address.City},
                { "[CPOSTAL]", order.Institution.Address.Zip}
            };

            // Invariant culture keeps the slashes literal, giving a two-digit day and month
            // followed by a four-digit year.
            dict.Add("[DATE]", order.Date.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture));
            dict.Add("[TONumber]", order.OrderNumber);
            // The null-conditional chain tolerates a missing bill-to institution, address or geo
            // unit, and a null parent becomes an empty string.
            dict.Add("[GU]", AbstractEnumerationTable<GeoUnitsTree, Common.Service.Contract.Dto.GeoUnitTreeDto>.ET.GetParent((order.BillToInstitution?.Address?.GeoUnit?.Id))?.Name ?? "");

            var sameAddressCheck = false;
            if (order.BillToInstitution != default(Common.Service.Contract.Dto.InstitutionSimpleDto))
            {
                sameAddressCheck = order.Institution.Equals(order.BillToInstitution);
            }

            // When Equals reports the institutions equal the value is null; otherwise it is the
            // parent geo unit name or an empty string, since the ?? binds inside the false branch.
            dict.Add("[S_GU]", sameAddressCheck ? null : AbstractEnumerationTable<GeoUnitsTree, Common.Service.Contract.Dto.GeoUnitTreeDto>.ET.GetParent(order.Institution.Address.GeoUnit.Id)?.Name ?? "");
            // Only items with a positive amount become rows; a null item list gives an empty grid.
            dict.Add("Order",
                order.Items?.Where(x => x.Amount > 0).Select(TOValueForGrid.Create).ToList() ??
                new List<TOValueForGrid>());

            return dict;
        }

        private class TOValueForGrid
        {
            public string SUKL
            {
                get;
                set;
            }
            public string ProductName
            {
                get;
                set;
            }
            public int Pieces
            {
                get;
                set;
            }

            /// <summary>
            /// The cast drops any fractional part, so an amount of 2.7 prints as 2 pieces;
            /// item.Product must be non-null.
            /// </summary>
            public static TOValueForGrid Create(TransferOrderItemDto item)
            {
                return new TOValueForGrid()
                {
                    SUKL = item.Product.Sukl,
                    ProductName = item.Product.Name,
                    Pieces = (int)item.Amount
                };
            }
        }

    }
}
