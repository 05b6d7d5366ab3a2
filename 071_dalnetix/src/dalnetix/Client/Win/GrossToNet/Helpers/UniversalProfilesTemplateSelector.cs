/*
 * Chooses a DataTemplate, set from XAML, for a UniversalProfileViewModel. Read-only items always
 * get ReadOnlyTemplate, and editable ones get a template by UpItem.TypeKey. Items of other types
 * go to the base selector.
 */
using Dalnetix.Common.Service.Contract.Dto.UP;
using System;
using System.Windows;
using System.Windows.Controls;
using welvolor.dalnetix.Client.Win.App.GrossToNet.ViewModels;


namespace Dalnetix.Client.Win.GrossToNet.Helpers
{
    public class UniversalProfilesTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ReadOnlyTemplate { get; set; }

        public DataTemplate TextTemplate { get; set; }

        public DataTemplate DateTemplate { get; set; }

        public DataTemplate WholeNumberTemplate { get; set; }

        public DataTemplate DecimalTemplate { get; set; }

        public DataTemplate DropDownTemplate { get; set; }

        public DataTemplate MultiValueTemplate { get; set; }

        public DataTemplate BooleanTemplate { get; set; }

        public DataTemplate BinaryTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var vmItem = item as UniversalProfileViewModel;

            if (vmItem == null)
            {
                return base.SelectTemplate(item, container);
            }

            // Read-only is checked before type, so a read-only Date item still gets
            // ReadOnlyTemplate.
            if (vmItem.IsReadOnly)
            {
                return ReadOnlyTemplate;
            }

            // UpItem must be non-null here, or reading TypeKey throws.
            switch (vmItem.UpItem.TypeKey)
            {
                case UpItemDto.UpItemEnum.Binary:
                    return BinaryTemplate;
                case UpItemDto.UpItemEnum.Boolean:
                    return BooleanTemplate;
                case UpItemDto.UpItemEnum.Date:
                    return DateTemplate;
                case UpItemDto.UpItemEnum.Decimal:
                    return DecimalTemplate;
                case UpItemDto.UpItemEnum.CheckList:
                    return MultiValueTemplate;
                case UpItemDto.UpItemEnum.Integer:
                    return WholeNumberTemplate;
                case UpItemDto.UpItemEnum.List:
                    return DropDownTemplate;
                // Text, StringMulti and Other all share the single-line text template.
                case UpItemDto.UpItemEnum.Text:
                case UpItemDto.UpItemEnum.StringMulti:
                case UpItemDto.UpItemEnum.Other:
                    return TextTemplate;
            }

            // Any TypeKey not listed above falls back to the read-only display.
            return ReadOnlyTemplate;
        }
    }
}
