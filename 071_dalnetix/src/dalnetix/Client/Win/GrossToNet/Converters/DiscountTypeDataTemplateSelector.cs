/*
 * Looks up a data template for a DiscountViewModelBase item under the resource key made from
 * Prefix and the part of its TypeKey before the first underscore. It falls back to the base
 * selector when the item is another type or no matching DataTemplate is found.
 */
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Dalnetix.Client.Win.GrossToNet.Converters
{
    public class DiscountTypeDataTemplateSelector : DataTemplateSelector
    {
        public string Prefix { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var frameworkelement = (FrameworkElement)container;
            var template = (DataTemplate)null;
            var dtoitem = item as DiscountViewModelBase;

            //musi mit TypeKey, v opacnem pripade vrat default
            if (dtoitem != null)
            {
                // Example: Prefix "Edit" and TypeKey "Volume_3" give the key "Edit_Volume".
                // TypeKey must be non-null and contain an underscore.
                template =
                    frameworkelement.TryFindResource(
                        string.Format("{0}_{1}", Prefix, dtoitem.TypeKey.Substring(0, dtoitem.TypeKey.IndexOf("_"))))
                    as DataTemplate;
            }

            return template ?? base.SelectTemplate(item, container);
        }
    }

}
