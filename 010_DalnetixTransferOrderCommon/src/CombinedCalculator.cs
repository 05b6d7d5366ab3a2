/*
 * Chains calculators into one: each receives the order returned by the previous one, in list
 * order. Settings export uses the sole calculator's settings or merges the exports of two; any
 * other count falls back to the base export.
 */
using System.Collections.Generic;
using Dalnetix.TOrder.Service.Contract.Dto;
using System.Dynamic;
using System.Collections;

namespace Dalnetix.TransferOrder.Common
{
    public class CombinedCalculator : BaseCalculator
    {
        protected List<ICalculator> Calculators { get; set; }

        public override object ExportSettings()
        {
            if (Calculators.Count == 1)
                return Calculators[0].ExportSettings();
            else if (Calculators.Count == 2)
            {
                var item1 = Calculators[0].ExportSettings();
                var item2 = Calculators[1].ExportSettings();

                return Merge(item1, item2);
            }
            else return base.ExportSettings();
        }

        /// <summary>
        /// Copies the public properties of both objects into one ExpandoObject. item2 is copied
        /// second, so a name present in both keeps item2's value. If either is null, the other is
        /// returned, or an empty ExpandoObject when both are null.
        /// </summary>
        public object Merge(object item1, object item2)
        {
            if (item1 == null || item2 == null)
                return item1 ?? item2 ?? new ExpandoObject();

            IDictionary<string, object> expando = new ExpandoObject();

            foreach (var property in item1.GetType().GetProperties())
            {
                expando[property.Name] = property.GetValue(item1, null);
            }

            foreach (var property in item2.GetType().GetProperties())
            {
                expando[property.Name] = property.GetValue(item2, null);
            }

            return expando;
        }

        public override TransferOrderDto Calculate(TransferOrderDto order)
        {
            // Calculators must be set before use; an empty list returns the order as given.
            foreach(var calculator in Calculators)
            {
                order = calculator.Calculate(order);
            }

            return order;
        }
    }
}
