/*
 * Picks the data template for a dynamic field item from two inputs: whether the item is read-only,
 * and the value type of its field. The templates are set through the properties, and items that
 * are not DynItemModel fall through to the base selector.
 */
using System.Windows;
using System.Windows.Controls;
using TelsaVio.Core.Values;
using dalnetix.Client.Presentation.Details.Model;

namespace dalnetix.Client.Smart.Views.Details;

public class DynamicFieldTemplateSelector : DataTemplateSelector
{
    public DataTemplate ReadOnlyTemplate { get; set; }
    public DataTemplate ReadOnlyRightTemplate { get; set; }
    public DataTemplate TextTemplate { get; set; }
    public DataTemplate DateTemplate { get; set; }
    public DataTemplate WholeNumberTemplate { get; set; }
    public DataTemplate DecimalTemplate { get; set; }
    public DataTemplate DropDownTemplate { get; set; }
    public DataTemplate MultiValueTemplate { get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        if (item is not DynItemModel vm)
            return base.SelectTemplate(item, container);

        if (vm.IsReadOnly)
        {
            // Read-only Text and MultiValue fields share ReadOnlyTemplate; every other value type,
            // Date and numbers included, gets ReadOnlyRightTemplate.
            switch (vm.Item.ValueType)
            {
                case DynFldItemVO.DynFldValueType.Text:
                case DynFldItemVO.DynFldValueType.MultiValue:
                    return this.ReadOnlyTemplate;
                default:
                    return this.ReadOnlyRightTemplate;
            }
        }
        else
        {
            switch (vm.Item.ValueType)
            {
                case DynFldItemVO.DynFldValueType.Text:
                    return this.TextTemplate;
                case DynFldItemVO.DynFldValueType.Date:
                    return this.DateTemplate;
                case DynFldItemVO.DynFldValueType.WholeNumber:
                    return this.WholeNumberTemplate;
                case DynFldItemVO.DynFldValueType.DecimalNumber:
                    return this.DecimalTemplate;
                case DynFldItemVO.DynFldValueType.Single:
                    return this.DropDownTemplate;
                case DynFldItemVO.DynFldValueType.MultiValue:
                    return this.MultiValueTemplate;
                // An editable field whose value type is not listed above falls back to
                // ReadOnlyTemplate, so it is shown but cannot be edited.
                default:
                    return this.ReadOnlyTemplate;
            }
        }
    }
}
