/*
 * Builds default values for the "order.detail" form from module settings and the current user's
 * order history. GetFormSettings picks the setting elements whose keys start with "order.detail",
 * and GetOrderDetailFormSettings turns each known key into a name/value pair through one of three
 * resolvers. Each resolver returns the configured value when it is not empty. Otherwise it derives
 * one from LastOrders by value type: Last takes the first order returned, and Most takes the value
 * that occurs most often. LastOrders queries the DAO on every read, so each resolver that needs
 * history runs its own query.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Core.Dto;
using Dalnetix.Common.Business.Settings;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.Core;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.TOrder.Dao.Contract.Domain;
using Dalnetix.Core.Dao;


namespace Dalnetix.TOrder.Service.Settings
{
    public class TransferOrderFormSettingsProvider
    {
        /// <summary>
        /// SecurityService, ToInstanceDao and FormSettingsProvider are assigned from outside and
        /// are dereferenced without checks, so all three must be set before LastOrders or
        /// GetFormSettings is used.
        /// </summary>
        public ISecurityService SecurityService { get; set; }

        public IToInstanceDao ToInstanceDao { get; set; }

        public FormSettingsProvider FormSettingsProvider { get; set; }

        public virtual IList<ToInstance> LastOrders
        {
            get
            {
                var input = SecurityService.CurrentUser.Id;
                // Filters by a one-element list holding the current user's id and asks for page 0
                // with HistoryDepth rows, passing "Date" with SortDirection.Descending.
                // FirstOrDefault in the Last branches therefore takes the first row of this
                // ordering.
                return ToInstanceDao.SearchWithPaging(null, null, null, new List<System.Guid>() { input }, null, null, "", null, null, null, null, 0, FormSettingsProvider.Settings.HistoryDepth, "Date", SortDirection.Descending).CurrentData.ToList();
            }
        }

        public IList<FormDefaultValueDto> GetFormSettings()
        {
            IList<FormDefaultValueDto> result = new List<FormDefaultValueDto>();

            result = new List<FormDefaultValueDto>();
            // The prefix test also matches any longer key that begins with "order.detail", not
            // only the three handled below.
            var orderDetailSettings = FormSettingsProvider.Settings.Elements
                .Where(x => x.Key.StartsWith("order.detail")).ToList();
            // When no element matches, the result is an empty list rather than a DTO with no
            // values.
            if (orderDetailSettings.Count > 0)
            {
                result.Add(GetOrderDetailFormSettings(orderDetailSettings));
            }

            return result;
        }

        private FormDefaultValueDto GetOrderDetailFormSettings(List<ElementSetting> elements)
        {
            FormDefaultValueDto formDefaultValueDto = new FormDefaultValueDto();
            formDefaultValueDto.Id = "order.detail";
            formDefaultValueDto.Values = new List<System.Collections.Generic.KeyValuePair<string, string>>();
            // Elements are handled in settings order, and each matching element adds one pair. A
            // repeated key adds a repeated pair.
            foreach (var el in elements)
            {
                // Keys not listed here are skipped without adding a pair.
                switch (el.Key)
                {
                    case "order.detail.pharmacist":
                        formDefaultValueDto.Values.Add(GetDefaultPharmacist(el));
                        break;
                    case "order.detail.target":
                        formDefaultValueDto.Values.Add(GetDefaultTarget(el));
                        break;
                    case "order.detail.distributor":
                        formDefaultValueDto.Values.Add(GetDefaultDistributor(el));
                        break;

                }
            }
           
            return formDefaultValueDto;
        }

        private KeyValuePair<string, string> GetDefaultDistributor(ElementSetting el)
        {
            // A configured value takes priority over history. Only an empty string falls through
            // to Last or Most.
            if (el.Value != "")
            {
                return new KeyValuePair<string, string>("distributor", el.Value);
            }
            if (el.Type == ElementValueType.Last)
            {
                // With no orders in the history, the Last branch yields an empty value instead of
                // failing.
                var last = LastOrders.FirstOrDefault();
                if (last != null)
                {
                    return new KeyValuePair<string, string>("distributor", last.Distributor.Id.ToString());
                }
                else
                {
                    return new KeyValuePair<string, string>("distributor", "");
                }
            }
            else if (el.Type == ElementValueType.Most)
            {
                // GroupBy keeps groups in order of first appearance, and the strict comparison
                // keeps the earlier group on a tie. For example, history A, B, A, B gives counts
                // A=2 and B=2, so A is returned. An empty history leaves maxkey as "".
                var grouped = LastOrders.GroupBy(x => x.Distributor.Id);
                var maxkey = "";
                var maximum = 0;
                foreach (var pair in grouped)
                {
                    if (maximum < pair.Count())
                    {
                        maxkey = pair.Key.ToString();
                        maximum = pair.Count();
                    }
                };

                return new KeyValuePair<string, string>("distributor", maxkey);
            }
            else
            {
                // Any value type other than Last or Most, when no fixed value is set, throws
                // here and fails the whole form load.
                throw new System.NotImplementedException();
            }

        }

        /// <summary>
        /// Follows the same priority as GetDefaultDistributor, but it reads the order's Institution
        /// id and emits the key "target".
        /// </summary>
        private KeyValuePair<string, string> GetDefaultTarget(ElementSetting el)
        {
            if (el.Value != "")
            {
                return new KeyValuePair<string, string>("target", el.Value);
            }
            if (el.Type == ElementValueType.Last)
            {
                var last = LastOrders.FirstOrDefault();
                if (last != null)
                {
                    return new KeyValuePair<string, string>("target", last.Institution.Id.ToString());
                }
                else
                {
                    return new KeyValuePair<string, string>("target", "");
                }
            }
            else if (el.Type == ElementValueType.Most)
            {
                // Ties and empty history resolve as in the distributor branch: the earliest-seen
                // institution wins, and an empty history gives "".
                var grouped = LastOrders.GroupBy(x => x.Institution.Id);
                var maxkey = "";
                var maximum = 0;
                foreach (var pair in grouped)
                {
                    if (maximum < pair.Count())
                    {
                        maxkey = pair.Key.ToString();
                        maximum = pair.Count();
                    }
                };

                return new KeyValuePair<string, string>("target", maxkey);
            }
            else
            {
                throw new System.NotImplementedException();
            }

        }

        /// <summary>
        /// Uses PharmacistName directly instead of an entity id, so the emitted value is a name
        /// string.
        /// </summary>
        private KeyValuePair<string, string> GetDefaultPharmacist(ElementSetting el)
        {
            if (el.Value != "")
            {
                return new KeyValuePair<string, string>("pharmacist", el.Value);
            }
            if (el.Type == ElementValueType.Last)
            {
                var last = LastOrders.FirstOrDefault();
                if (last != null)
                {
                    // PharmacistName is returned as stored, so a null name stays null here.
                    return new KeyValuePair<string, string>("pharmacist", last.PharmacistName);
                }
                else
                {
                    return new KeyValuePair<string, string>("pharmacist", "");
                }
            }
            else if (el.Type == ElementValueType.Most)
            {
                var grouped = LastOrders.GroupBy(x => x.PharmacistName);
                var maxkey = "";
                var maximum = 0;
                foreach (var pair in grouped)
                {
                    if (maximum < pair.Count())
                    {
                        // Orders without a pharmacist name group under a null key, which is mapped
                        // to "" so the pair never carries null from this branch.
                        maxkey = pair.Key ?? "";
                        maximum = pair.Count();
                    }
                };

                return new KeyValuePair<string, string>("pharmacist", maxkey);
            }
            else
            {
                // As in the other resolvers, a value type other than Last or Most with no fixed
                // value throws here.
                throw new System.NotImplementedException();
            }

        }
    }
}
