namespace Dalnetix.Consulting.Views
{
   using System;
   using System.Windows;
   using System.Windows.Data;

   /// <summary>
   /// Converter between an enum value and a boolean for use when data-binding a set of radio buttons to an enum property.
   /// </summary>
   public class EnumBooleanConverter : IValueConverter
   {
      /// <summary>
      /// Convert enum to boolean.
      /// </summary>
      /// <param name="value">Value.</param>
      /// <param name="targetType">Target type.</param>
      /// <param name="parameter">Parameter.</param>
      /// <param name="culture">Culture info.</param>
      /// <returns>Converted value.</returns>
      public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
      {
         // Without a string parameter the binding gets UnsetValue, so the target keeps its
         // default.
         if (parameter is not string parameterString)
         {
            return DependencyProperty.UnsetValue;
         }

         // Values outside the enum's defined members give UnsetValue instead of a false
         // comparison.
         if (!Enum.IsDefined(value.GetType(), value))
         {
            return DependencyProperty.UnsetValue;
         }

         // The parameter names an enum member, e.g. "Monthly"; a name that is not a member throws.
         var parameterValue = Enum.Parse(value.GetType(), parameterString);

         // True only for the radio button whose parameter names the current value.
         return parameterValue.Equals(value);
      }
      /// <summary>
      /// Convert boolean to enum.
      /// </summary>
      /// <param name="value">Value.</param>
      /// <param name="targetType">Target type.</param>
      /// <param name="parameter">Parameter.</param>
      /// <param name="culture">Culture info.</param>
      /// <returns>Converted value.</returns>
      public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
      {
         if (parameter is not string parameterString)
         {
            return DependencyProperty.UnsetValue;
         }

         // Only a checked button writes its enum value; an unchecked button leaves the source as it is.
         if (value is not true)
         {
            return Binding.DoNothing;
         }

         return Enum.Parse(targetType, parameterString);
      }
   }
}
