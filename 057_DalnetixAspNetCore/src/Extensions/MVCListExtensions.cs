/*
 * Turns a sequence of items into SelectListItem entries for MVC drop-downs, taking value and text
 * from caller-supplied selectors. The single-value overloads mark the selected entry by comparing
 * string forms case-insensitively. The list overload matches raw values against a list and can put
 * a placeholder entry first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Dalnetix.AspNetCore.Extensions
{
    public static class MVCListExtensions
    {
        public static IEnumerable<SelectListItem> GetSelectList<TSrcItem>(this IEnumerable<TSrcItem> srcItems, Func<TSrcItem, object> valueSelector, Func<TSrcItem, object> textSelector)
        {
            if (srcItems == null) throw new ArgumentNullException("srcItems");
            if (valueSelector == null) throw new ArgumentNullException("valueSelector");
            if (textSelector == null) throw new ArgumentNullException("textSelector");

            // An empty selected value marks no item unless some item's value string is itself
            // empty.
            return GetSelectList(srcItems, valueSelector, textSelector, String.Empty);
        }
        
        public static IEnumerable<SelectListItem> GetSelectList<TSrcItem>(this IEnumerable<TSrcItem> srcItems, Func<TSrcItem, object> valueSelector, Func<TSrcItem, object> textSelector, String selectedValue)
        {
            if (srcItems == null) throw new ArgumentNullException("srcItems");
            if (valueSelector == null) throw new ArgumentNullException("valueSelector");
            if (textSelector == null) throw new ArgumentNullException("textSelector");

            // The result is lazy, so the selectors run again on each enumeration, and a selector
            // that returns null throws on ToString. Example: selectedValue "abc" selects an item
            // whose value is "ABC".
            return srcItems.Select(i => new SelectListItem()
            {
                Value = valueSelector(i).ToString(),
                Text = textSelector(i).ToString(),
                Selected = valueSelector(i).ToString().Equals(selectedValue,StringComparison.InvariantCultureIgnoreCase)
            });
        }
        
        public static IEnumerable<SelectListItem> GetSelectList<TSrcItem>(this IEnumerable<TSrcItem> srcItems, 
            Func<TSrcItem, object> valueSelector, 
            Func<TSrcItem, object> textSelector, 
            IList selectedValues, TSrcItem emptyValue)
        {
            if (srcItems == null) throw new ArgumentNullException("srcItems");
            if (valueSelector == null) throw new ArgumentNullException("valueSelector");
            if (textSelector == null) throw new ArgumentNullException("textSelector");
            if (selectedValues == null) { selectedValues = new ArrayList(); };

            var l = (from i in srcItems
                select new SelectListItem()
                {
                    Value = Convert.ToString(valueSelector(i)),
                    Text = Convert.ToString(textSelector(i)),
                    Selected = selectedValues.Contains(valueSelector(i))
                }).ToList();

            // For value-type items this test is always true, so a placeholder is always inserted.
            if (emptyValue != null)
            {
                var em = new SelectListItem()
                {
                    Value = Convert.ToString(valueSelector(emptyValue)),
                    Text = Convert.ToString(textSelector(emptyValue)),
                    Selected = selectedValues.Count == 0
                };

                l.Insert(0, em);
            }

            return l;
        }
    }
}
