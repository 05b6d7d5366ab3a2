/*
 * Exposes the supplier-name and activity-type options of the expense diary module settings as
 * typed properties over string keys. Values are stored and read through the base GetValue and
 * SetValue. Each flag reads false when its key is unset and otherwise parses the stored text with
 * bool.Parse. The expense-type list is read-only and is rebuilt on every read.
 */
using welvolor.dalnetix.Core.Values;
using System.Collections.Generic;
using System.Linq;

namespace TelsaVio.Core.Values.Finance.ExpenseDiary
{
	public partial class ExpenseDiaryModuleSetting :ModuleSettingVO
	{
        private const string MandatoryActivityTypeKey = "is-mandatory-activity-type";
        public bool IsMandatoryActivityType
        {
            get
            {
                var output = GetValue(MandatoryActivityTypeKey);
                // bool.Parse accepts true or false in any letter case, with surrounding
                // whitespace, but throws FormatException on other text such as 1, yes or an empty
                // string.
                return output == null ? false : bool.Parse(output);
            }
            set
            {
                SetValue(MandatoryActivityTypeKey, value);
            }
        }

        
        /// <summary>
        /// Key text differs from MandatoryActivityTypeKey above, so the two flags are stored and
        /// read independently.
        /// </summary>
        private const string MandatorySupplierNameKey = "is-mandatory-supplier-name-teSupplier";
        public bool IsMandatorySupplierName
        {
            get
            {
                var output = GetValue(MandatorySupplierNameKey);
                return output == null ? false : bool.Parse(output);
            }
            set
            {
                SetValue(MandatorySupplierNameKey, value);
            }
        }

        
        private const string Show_SupplierNameTeSupplierForExpenseTypesKey = "show-supplier-name-teSupplier-for-exp-type";
        public List<string> Show_SupplierNameTeSupplierForExpenseTypes
        {
            get
            {
                // A fresh list is built on each read and there is no setter, so adding to or
                // removing from the result changes nothing stored.
                return GetKeyListValue(Show_SupplierNameTeSupplierForExpenseTypesKey).ToList();
            }
        }

        private const string ShowSupplierNameInGridKey = "show-supplier-name-in-grid";
        public bool ShowSupplierNameInGrid
        {
            get
            {
                var output = GetValue(ShowSupplierNameInGridKey);
                return output == null ? false : bool.Parse(output);
            }
            set
            {
                SetValue(ShowSupplierNameInGridKey, value);
            }
        }
    }
}
