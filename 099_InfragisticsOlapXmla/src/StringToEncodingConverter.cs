namespace Infragistics.Olap.Xmla
{
	using System;
	using System.ComponentModel;
	using System.Text;

	/// <summary>
	/// Converts from a string to a <see cref="System.Text.Encoding"/> and from a <see cref="System.Text.Encoding"/> to a string.
	/// </summary>
	public class StringToEncodingConverter : TypeConverter
	{
		/// <summary>
		/// Determines whether this converter can convert an object in the given source type to a <see cref="System.Text.Encoding"/> using the specified context.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
		/// <param name="sourceType">A Type that represents the type you want to convert from.</param>
		/// <returns>Returns true if this converter supports the conversion.</returns> 
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(System.String);
		}


		/// <summary>
		/// Converts the given object to a <see cref="System.Text.Encoding"/> using the specified context and culture information.
		/// </summary>
		/// <param name="context">An System.ComponentModel.ITypeDescriptorContext that provides a format context.</param>
		/// <param name="culture">The System.Globalization.CultureInfo to use as the current culture.</param>
		/// <param name="value">The object to convert.</param>
		/// <returns>The converted object.</returns>
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			Encoding e = Encoding.UTF8;
			string inputStringValue = value as string;

			if (inputStringValue != null)
			{
				//Let's try to get it on numeric value
				int codePage;
				// Numeric text is tried first as a code page. On success the name lookup below
				// still runs, so its result or failure decides the final value.
				if (Int32.TryParse(inputStringValue, out codePage))
				{
					// Get the encoding of the string.
					try
					{
						// An unknown code page returns UTF-8 at once.
						e = Encoding.GetEncoding(codePage);
					}
					catch { return e; }
				}

				// Get the encoding of the string.
				try
				{
					// If the name is not recognized, the result falls back to the value found so
					// far, which for purely numeric input is the code page encoding, or UTF-8 when
					// nothing succeeded.
					e = Encoding.GetEncoding(inputStringValue);
				}
				catch {return e;}
			}

			// Non-string and null input yield UTF-8 rather than throwing.
			return e;
		}
	}
}
