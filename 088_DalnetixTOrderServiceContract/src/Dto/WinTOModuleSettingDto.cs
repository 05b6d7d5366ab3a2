/*
 * Holds module settings as plain collections: a list of string pairs, a string list, a
 * string-to-decimal map, and one Guid filter value.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.TOrder.Service.Contract.Dto
{
    public class WinTOModuleSettingDto
    {
        public List<KeyValuePair<string, string>> JDEPaymentTermsType { get; set; }
        public List<string> UseDefaultDiscountAsMaxForFSMTypes { get; set; }
        public Dictionary<string, decimal> DefaultItemDiscountForProductType { get; set; }
        public Guid VoucherEdit_ProductGroupFilter { get; set; }
    }
}
